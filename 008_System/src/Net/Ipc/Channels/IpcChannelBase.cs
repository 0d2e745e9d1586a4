using System;
using System.Threading;

namespace System.Net.Ipc.Channels
{
    /// <summary>
    /// Represents a base class for an <see cref="IIpcChannel"/>.
    /// </summary>
    public abstract class IpcChannelBase :
        Messengers.IpcMessengerBase,
        IIpcChannel
    {
        public abstract EndPoint RemoteEndPoint
        {
            get;
        }

        /// <summary>
        /// Called by the <see cref="Disconnect()"/> method to start the actual 
        /// disconnection process.
        /// </summary>
        /// <remarks>
        /// Derived classes must implement this method to start the disconnection process.
        /// </remarks>
        public abstract void Disconnect(TimeSpan timeout);

        /// <summary>
        /// Called by the <see cref="Connect()"/> method to start the actual 
        /// connection process.
        /// </summary>
        /// <param name="timeout">
        /// If <see cref="System.Threading.Timeout.Infinite"/>, the method should
        /// not return until it succeeds or fails.
        /// </param>
        /// <exception cref="InvalidOperationException">
        /// When <see cref="IpcChannelBase.ConnectionState"/> is not 
        /// <see cref="IpcConnectionState.Disconnected"/>.
        /// </exception>
        /// <exception cref="TimeoutException">
        /// When the connection times out.
        /// </exception>
        /// <remarks>
        /// Derived classes must implement this method to start the connection process.
        /// </remarks>
        public abstract void Connect(TimeSpan timeout);

        private Protocols.IIpcProtocol _Protocol;

        /// <summary>
        /// Constructor.
        /// </summary>
        protected IpcChannelBase()
        {
            // Every channel starts with a protocol from the default provider. Derived constructors
            // run after this one, so they or callers can replace it through Protocol.
            this.Protocol = Protocols.IpcProtocolProvider.Default.CreateProtocol();
        }


        public Protocols.IIpcProtocol Protocol
        {
            get { return _Protocol; }
            // Any value, including null, is stored as given, whatever the connection state.
            set { _Protocol = value; }
        }
        public void Connect()
        {
            // Timeout.Infinite is -1, so this passes a TimeSpan of -1 ms. Connect(TimeSpan) treats
            // that as waiting until it succeeds or fails.
            Connect(TimeSpan.FromMilliseconds(Timeout.Infinite));
        }
        public void Disconnect()
        {
            // Passes the same -1 ms infinite timeout to Disconnect(TimeSpan).
            Disconnect(TimeSpan.FromMilliseconds(Timeout.Infinite));
        }
    }
}
