using System.Net.Ipc.Channels;
using System.Net.Ipc.Clients;

namespace System.Net.Ipc.Servers
{
    /// <summary>
    /// Defines a listener that can be used to accept inbound connections and create channels.
    /// </summary>
    internal interface IIpcListener : IIpcListenStateNotifying
    {
        /// <summary>
        /// Raised when a new channel is connected.
        /// </summary>
        event EventHandler<IpcChannelEventArgs> ChannelConnected;

        /// <summary>
        /// Gets the local end point monitored by the listener.
        /// </summary>
        EndPoint LocalEndpoint { get; }
    }
}
