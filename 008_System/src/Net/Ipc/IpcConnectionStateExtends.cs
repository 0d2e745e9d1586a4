namespace System.Net.Ipc {
    /// <summary>
    /// Provides supporting APIs for the <see cref="Ipc.IpcConnectionState"/>.
    /// </summary>
    /// <module name="System.Net" namespace="System.Net.Ipc" />
    public static class IpcConnectionStateExtends {
        private static readonly TimeSpan _DefaultWaitForStateTimeout = TimeSpan.FromSeconds(10);
    }
}
