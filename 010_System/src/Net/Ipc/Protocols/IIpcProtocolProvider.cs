namespace System.Net.Ipc.Protocols
{
    /// <summary>
    /// Provides protocol objects on demand.
    /// </summary>
    public interface IIpcProtocolProvider
    {
        /// <summary>
        /// Creates a new protocol instance.
        /// </summary>
        /// <returns>The created protocol instance.</returns>
        IIpcProtocol CreateProtocol();
    }
}
