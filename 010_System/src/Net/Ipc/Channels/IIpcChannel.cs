using System;
using System.Net.Ipc.Messengers;
using System.Net.Ipc.Protocols;

namespace System.Net.Ipc.Channels
{
    /// <summary>
    /// Defines a communication channel monitoring a local end point that can send messages to one or more remote end points.
    /// </summary>
    public interface IIpcChannel : IIpcMessenger
    {
        /// <summary>
        /// Gets or sets the protocol used to encode and decode messages.
        /// </summary>
        /// <returns>A reference to the protocol object.</returns>
        IIpcProtocol Protocol { get; set; }

        /// <summary>
        /// Gets the remote end point to which the current channel is connected.
        /// </summary>
        EndPoint RemoteEndPoint { get; }

        /// <summary>
        /// Establishes connection with the remote end point.
        /// </summary>
        void Connect();

        /// <summary>
        /// Establishes connection with the remote end point and waits until connection completes.
        /// </summary>
        /// <param name="timeout">The timeout interval.</param>
        void Connect(TimeSpan timeout);

        /// <summary>
        /// Closes the connection to the remote endpoint.
        /// </summary>
        void Disconnect();

        /// <summary>
        /// Waits for connection to close.
        /// </summary>
        /// <param name="timeout">The timeout interval.</param>
        void Disconnect(TimeSpan timeout);
    }
}
