namespace System.Net.Ipc
{
    /// <summary>
    /// Defines the different connection states of an IPC end point.
    /// </summary>
    public enum IpcConnectionState
    {
        /// <summary>
        /// The connection is closed.
        /// </summary>
        Closed = 0,

        /// <summary>
        /// The connection is being closed.
        /// </summary>
        Disconnecting = 1,

        /// <summary>
        /// The connection is open.
        /// </summary>
        Open = 2,

        /// <summary>
        /// The connection is being established.
        /// </summary>
        Connecting = 3,
    }
}
