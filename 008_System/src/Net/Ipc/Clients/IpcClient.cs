/*
 * Client facade over an IIpcChannel. Connect, disconnect, listen and send calls are passed
 * straight to the channel. Channel events are caught and raised again with the client as sender.
 * Several members cast the channel to IIpcConnectionStateNotifying, IIpcListenStateNotifying or
 * IIpcMessenger, so the channel must implement all three or those members throw
 * InvalidCastException. The client owns the channel: disposing the client unsubscribes from it,
 * disposes it and drops the reference.
 */
using System;
using System.Net.Ipc.Channels;
using System.Net.Ipc.Messages;
using System.Net.Ipc.Messengers;
using System.Runtime.CompilerServices;

namespace System.Net.Ipc.Clients
{
    public class IpcClient : IIpcClient
    {
        // Callbacks
        private void OnConnectionStateChanged(object sender, IpcConnectionStateEventArgs e)
        {
            // Replaces the channel as sender by going through the virtual raiser, which passes
            // this client.
            OnConnectionStateChanged(e);
        }
        private void OnListenStateChanged(object sender, IpcListenStateEventArgs e)
        {
            OnListenStateChanged(e);
        }
        private void OnMessageReceived(object sender, IpcMessageEventArgs e)
        {
            OnMessageReceived(e);
        }

        // Events (Public)
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event EventHandler<IpcConnectionStateEventArgs> ConnectionStateChanged;
        /// <summary>
        /// Synchronized makes the generated add and remove accessors lock the instance, so
        /// concurrent subscribe and unsubscribe calls are serialized.
        /// </summary>
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event EventHandler<IpcListenStateEventArgs> ListenStateChanged;
        [method: MethodImpl(MethodImplOptions.Synchronized)]
        public event EventHandler<IpcMessageEventArgs> MessageReceived;

        // Virtual Methods (Events)
        protected virtual void OnConnectionStateChanged(IpcConnectionStateEventArgs e)
        {
            // Reading the event into a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnListenStateChanged(IpcListenStateEventArgs e)
        {
            var handler = ListenStateChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        protected virtual void OnMessageReceived(IpcMessageEventArgs e)
        {
            var handler = MessageReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        // Properties (Protected)
        protected IIpcChannel Channel { get; private set; }

        // Constructors
        public IpcClient(IIpcChannel channel)
        {
            // A null channel fails at the first subscription below with NullReferenceException.
            // The subscriptions also give the channel a reference to this client until Dispose
            // removes them.
            Channel = channel;
            Channel.ConnectionStateChanged += OnConnectionStateChanged;
            Channel.ListenStateChanged += OnListenStateChanged;
            Channel.MessageReceived += OnMessageReceived;
        }

        // Destructors
        ~IpcClient()
        {
            // Finalization runs the same cleanup with disposing set to false.
            Dispose(false);
        }

        // Methods (Public)
        public void Dispose()
        {
            Dispose(true);
            // Cleanup already ran, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
        public void Connect()
        {
            Channel.Connect();
        }
        public void Connect(TimeSpan timeout)
        {
            Channel.Connect(timeout);
        }
        public void Disconnect()
        {
            Channel.Disconnect();
        }
        public void Disconnect(TimeSpan timeout)
        {
            Channel.Disconnect(timeout);
        }
        public void StartListening()
        {
            ((IIpcListenStateNotifying)Channel).StartListening();
        }
        public void StopListening()
        {
            ((IIpcListenStateNotifying)Channel).StopListening();
        }
        public void SendMessage(IIpcMessage message)
        {
            ((IIpcMessenger)Channel).SendMessage(message);
        }

        // Methods (Protected)
        protected virtual void Dispose(bool disposing)
        {
            if (Channel != null)
            {
                // Handlers are removed before the channel is disposed, so events raised during its
                // disposal no longer reach this client.
                Channel.ConnectionStateChanged -= OnConnectionStateChanged;
                Channel.ListenStateChanged -= OnListenStateChanged;
                Channel.MessageReceived -= OnMessageReceived;
                Channel.Dispose();
                // Clearing the reference makes a second Dispose do nothing; members that use
                // Channel fail after this.
                Channel = null;
            }
        }


        // Properties (Public)
        public Protocols.IIpcProtocol Protocol
        {
            get
            {
                return Channel.Protocol;
            }
            set
            {
                // The protocol may only be replaced while the connection is Closed; any other
                // known state throws, and an unknown one throws ArgumentOutOfRangeException.
                var connectionState = ((IIpcConnectionStateNotifying)Channel).ConnectionState;
                switch (connectionState)
                {
                    case IpcConnectionState.Closed:
                        break;
                    case IpcConnectionState.Disconnecting:
                    case IpcConnectionState.Open:
                    case IpcConnectionState.Connecting:
                        throw new ApplicationException(string.Format("Protocol can not be changed while {0}.", Channel));
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                Channel.Protocol = value;
            }
        }
        public EndPoint RemoteEndPoint
        {
            get
            {
                // Returns null unless the connection is Open, even if the channel still holds an
                // endpoint.
                return ((IIpcConnectionStateNotifying)Channel).ConnectionState == IpcConnectionState.Open ? Channel.RemoteEndPoint : null;
            }
        }
        public IpcConnectionState ConnectionState
        {
            get
            {
                return ((IIpcConnectionStateNotifying)Channel).ConnectionState;
            }
        }
        public IpcListenState ListenState
        {
            get
            {
                return ((IIpcListenStateNotifying)Channel).ListenState;
            }
        }
        public DateTime LastReceivedMessageTime
        {
            get
            {
                return ((IIpcMessenger)Channel).LastReceivedMessageTime;
            }
        }
        public DateTime LastSentMessageTime
        {
            get
            {
                return ((IIpcMessenger)Channel).LastSentMessageTime;
            }
        }
    }
}
