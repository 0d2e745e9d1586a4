using System.Collections.Generic;
using System.Net.Ipc.Clients;
using System.Net.Sockets;

namespace System.Net.Ipc.Servers
{
    /// <summary>
    /// Defines an IPC server that listens for new clients and maintains a list of clients.
    /// </summary>
    public interface IIpcServer : IIpcListenStateNotifying
    {
        /// <summary>
        /// Gets the collection of connected clients.
        /// </summary>
        IReadOnlyCollection<IIpcClient> Clients { get; }

        /// <summary>
        /// Gets the local end point monitored by the listener.
        /// </summary>
        EndPoint LocalEndpoint { get; }
    }
}
