/*
 * Wraps an IIpcChannel in a client that passes connect, disconnect, listen and send calls straight
 * to the channel and re-raises the channel's connection-state, listen-state and message events
 * with the client as sender. The constructor subscribes to the channel's events, and Dispose
 * unsubscribes and then disposes the channel, so the client owns the channel it is given. Each
 * private channel handler calls a protected virtual On... method, which is where a subclass hooks
 * in. IpcClientWithPing overrides the connection-state hook to arm a one-shot timer while the
 * channel is Open. On each tick it sends a ping when no message has gone either way for a minute.
 */
using System;
using System.Net;
using System.Net.Ipc.Channels;
using System.Net.Ipc.Messages;
using System.Net.Ipc.Protocols;
using System.Threading;

namespace System.Net.Ipc.Clients
{
    public class IpcClient : IIpcClient
    {
        #region Protected Properties
        protected IIpcChannel Channel { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// All three channel events are subscribed here, and a null channel throws at the first
        /// subscription; Dispose(bool) undoes the subscriptions.
        /// </summary>
        public IpcClient(IIpcChannel channel)
        {
            this.Channel = channel;

            this.Channel.ConnectionStateChanged += this.OnConnectionStateChanged;
            this.Channel.ListenStateChanged += this.OnListenStateChanged;
            this.Channel.MessageReceived += this.OnMessageReceived;
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region IIpcMessenger

        public IIpcProtocol Protocol
        {
            get
            {
                return this.Channel.Protocol;
            }
            set
            {
                // The protocol may only be replaced while the channel is Closed; any open or
                // transitional state throws, and a value outside the four known states throws
                // ArgumentOutOfRangeException.
                switch (this.Channel.ConnectionState)
                {
                    case IpcConnectionState.Closed:
                        break;
                    case IpcConnectionState.Connecting:
                    case IpcConnectionState.Open:
                    case IpcConnectionState.Disconnecting:
                        throw new ApplicationException(String.Format("Protocol can not be changed while {0}.", this.Channel));
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                this.Channel.Protocol = value;
            }
        }
        public EndPoint RemoteEndPoint
        {
            get
            {
                // Callers get null during Connecting and Disconnecting as well as Closed, not just
                // when there is no connection.
                if(this.Channel.ConnectionState != IpcConnectionState.Open)
                    return null;

                return this.Channel.RemoteEndPoint;
            }
        }
        public void Connect()
        {
            this.Channel.Connect();
        }
        public void Connect(TimeSpan timeout)
        {
            this.Channel.Connect(timeout);
        }
        public void Disconnect()
        {
            this.Channel.Disconnect();
        }
        public void Disconnect(TimeSpan timeout)
        {
            this.Channel.Disconnect(timeout);
        }
        #endregion

        #region IIpcConnectionStateNotifying

        /// <summary>
        /// Backing delegate for ConnectionStateChanged; the custom accessors below update it
        /// without a lock.
        /// </summary>
        private EventHandler<IpcConnectionStateEventArgs> __ConnectionStateChanged;

        public event EventHandler<IpcConnectionStateEventArgs> ConnectionStateChanged
        {
            add
            {
                // Lock-free update: read the current delegate, build the combined one, and publish
                // it only if no other thread replaced the field in between; otherwise retry with
                // the fresh value. ListenStateChanged and MessageReceived use the same loop.
                while(true)
                {
                    EventHandler<IpcConnectionStateEventArgs> lh = this.__ConnectionStateChanged;
                    EventHandler<IpcConnectionStateEventArgs> ch = (EventHandler<IpcConnectionStateEventArgs>)Delegate.Combine(lh, value);
                    if (Interlocked.CompareExchange<EventHandler<IpcConnectionStateEventArgs>>(ref this.__ConnectionStateChanged, ch, lh) == lh)
                        break;
                }
            }
            remove
            {
                while(true)
                {
                    EventHandler<IpcConnectionStateEventArgs> lh = this.__ConnectionStateChanged;
                    EventHandler<IpcConnectionStateEventArgs> ch = (EventHandler<IpcConnectionStateEventArgs>)Delegate.Remove(lh, value);
                    if (Interlocked.CompareExchange<EventHandler<IpcConnectionStateEventArgs>>(ref this.__ConnectionStateChanged, ch, lh) == lh)
                        break;
                }
            }
        }
        public IpcConnectionState ConnectionState
        {
            get 
            {
                return this.Channel.ConnectionState;
            }
        }
        #endregion

        #region IIpcListenStateNotifying
        
        private EventHandler<IpcListenStateEventArgs> __ListenStateChanged;

        public event EventHandler<IpcListenStateEventArgs> ListenStateChanged
        {
            add
            {
                while(true)
                {
                    EventHandler<IpcListenStateEventArgs> lh = this.__ListenStateChanged;
                    EventHandler<IpcListenStateEventArgs> ch = (EventHandler<IpcListenStateEventArgs>)Delegate.Combine(lh, value);
                    if (Interlocked.CompareExchange<EventHandler<IpcListenStateEventArgs>>(ref this.__ListenStateChanged, ch, lh) == lh)
                        break;
                }
            }
            remove
            {
                while(true)
                {
                    EventHandler<IpcListenStateEventArgs> lh = this.__ListenStateChanged;
                    EventHandler<IpcListenStateEventArgs> ch = (EventHandler<IpcListenStateEventArgs>)Delegate.Remove(lh, value);
                    if (Interlocked.CompareExchange<EventHandler<IpcListenStateEventArgs>>(ref this.__ListenStateChanged, ch, lh) == lh)
                        break;
                }
            }
        }
        public IpcListenState ListenState
        {
            get
            {
                return this.Channel.ListenState;
            }
        }
        public void StartListening()
        {
            this.Channel.StartListening();
        }
        public void StopListening()
        {
            this.Channel.StopListening();
        }
        #endregion

        #region IIpcMessenger

        private EventHandler<IpcMessageEventArgs> __MessageReceived;

        public event EventHandler<IpcMessageEventArgs> MessageReceived
        {
            add
            {
                while(true)
                {
                    EventHandler<IpcMessageEventArgs> lh = this.__MessageReceived;
                    EventHandler<IpcMessageEventArgs> ch = (EventHandler<IpcMessageEventArgs>)Delegate.Combine(lh, value);
                    if (Interlocked.CompareExchange<EventHandler<IpcMessageEventArgs>>(ref this.__MessageReceived, ch, lh) == lh)
                        break;
                }
            }
            remove
            {
                while(true)
                {
                    EventHandler<IpcMessageEventArgs> lh = this.__MessageReceived;
                    EventHandler<IpcMessageEventArgs> ch = (EventHandler<IpcMessageEventArgs>)Delegate.Remove(lh, value);
                    if (Interlocked.CompareExchange<EventHandler<IpcMessageEventArgs>>(ref this.__MessageReceived, ch, lh) == lh)
                        break;
                }
            }
        }
        public DateTime LastReceivedMessageTime
        {
            get 
            {
                return this.Channel.LastReceivedMessageTime;
            }
        }

        public DateTime LastSentMessageTime
        {
            get
            {
                return this.Channel.LastSentMessageTime;
            }
        }
        public void SendMessage(IIpcMessage message)
        {
            this.Channel.SendMessage(message);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Channel-facing handler that drops the channel as sender and routes through the virtual
        /// method, so an override in a subclass decides what happens around the raising of this
        /// client's own event.
        /// </summary>
        private void OnConnectionStateChanged(object sender, IpcConnectionStateEventArgs e)
        {
            this.OnConnectionStateChanged(e);
        }

        protected virtual void OnConnectionStateChanged(IpcConnectionStateEventArgs e)
        {
            // The delegate is copied to a local first so a concurrent remove between the null
            // check and the call cannot leave a null to invoke; subscribers receive this client,
            // not the channel, as sender.
            EventHandler<IpcConnectionStateEventArgs> handler = this.__ConnectionStateChanged;
            if (handler != null)
                handler(this, e);
        }

        private void OnListenStateChanged(object sender, IpcListenStateEventArgs e)
        {
            this.OnListenStateChanged(e);
        }

        protected virtual void OnListenStateChanged(IpcListenStateEventArgs e)
        {
            EventHandler<IpcListenStateEventArgs> handler = this.__ListenStateChanged;
            if (handler != null)
                handler(this, e);
        }

        private void OnMessageReceived(object sender, IpcMessageEventArgs e)
        {
            this.OnMessageReceived(e);
        }

        protected virtual void OnMessageReceived(IpcMessageEventArgs e)
        {
            EventHandler<IpcMessageEventArgs> handler = this.__MessageReceived;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Runs the same cleanup with disposing set to false when Dispose() was never called, since
        /// Dispose() suppresses finalization.
        /// </summary>
        ~IpcClient()
        {
            this.Dispose(disposing: false);
        }

        #endregion

        #region Private Methods
        protected virtual void Dispose(bool disposing)
        {
            // Channel is set to null after disposal, so a second Dispose call skips this block.
            if (this.Channel != null)
            {
                // Unsubscribing before disposing means the channel no longer holds references back
                // to this client.
                this.Channel.ConnectionStateChanged -= this.OnConnectionStateChanged;
                this.Channel.ListenStateChanged -= this.OnListenStateChanged;
                this.Channel.MessageReceived -= this.OnMessageReceived;

                this.Channel.Dispose();
                this.Channel = null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Adds a keep-alive ping on top of IpcClient, driven by a one-shot System.Threading.Timer that
    /// is re-armed after every tick while the connection stays Open.
    /// </summary>
    public class IpcClientWithPing : IpcClient
    {
        #region Constructors
        /// <summary>
        /// Delay between ping checks; for example 30 seconds becomes a 30000 ms due time in
        /// StartPingTimer.
        /// </summary>
        private readonly TimeSpan _PingInterval;
        private Timer _PingTimer = null;

        public IpcClientWithPing(IIpcChannel channel, TimeSpan pingInterval)
            : base(channel)
        {
            _PingInterval = pingInterval;

            // Created stopped: both due time and period are Infinite until StartPingTimer arms it.
            _PingTimer = new Timer(OnPingTimerAlert, null, Timeout.Infinite, Timeout.Infinite);

            // Covers a channel that is already Open when passed in, since the Open branch of
            // OnConnectionStateChanged only runs on a later state change.
            if (this.ConnectionState == IpcConnectionState.Open)
                this.StartPingTimer();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Keeps the timer in step with the connection: stopped on Closed or Disconnecting, armed
        /// on Open, untouched while Connecting. The base call then raises the event to subscribers,
        /// and an unknown state throws before they are notified.
        /// </summary>
        protected override void OnConnectionStateChanged(IpcConnectionStateEventArgs e)
        {
            switch (e.State)
            {
                case IpcConnectionState.Closed:
                case IpcConnectionState.Disconnecting:
                    this.StopPingTimer();
                    break;
                case IpcConnectionState.Open:
                    this.StartPingTimer();
                    break;
                case IpcConnectionState.Connecting:
                    break;
                default:
                    throw new InvalidOperationException();
            }

            base.OnConnectionStateChanged(e);
        }

        private void OnPingTimerAlert(object state)
        {
            if(this.ConnectionState == IpcConnectionState.Open)
            {
                // The idle threshold is a fixed minute, separate from _PingInterval: a ping goes
                // out only when both the last received and last sent times are at least a minute
                // old. With a 30-second interval and the last message at time 0, the tick near 30
                // s skips and the tick near 60 s sends.
                DateTime pingTime = DateTime.UtcNow.AddMinutes(-1);

                if(this.Channel.LastReceivedMessageTime <= pingTime &&
                    this.Channel.LastSentMessageTime <= pingTime)
                {
                    // Send failures are swallowed so they do not propagate out of the timer
                    // callback; the timer is still re-armed below.
                    try
                    {
                        this.Channel.SendMessage(new IpcPingMessage());
                    }
                    catch
                    { }
                }

                // Re-arming happens only while Open; once the state leaves Open the tick ends
                // without scheduling another, and a later Open restarts the timer.
                this.StartPingTimer();
            }
        }

        private void StartPingTimer()
        {
            // Period is Infinite, so each arming yields a single tick and OnPingTimerAlert must
            // re-arm it after its work, which keeps ticks from overlapping.
            _PingTimer.Change((int)_PingInterval.TotalMilliseconds, Timeout.Infinite);
        }

        private void StopPingTimer()
        {
            _PingTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Disposes the timer before the base class disposes the channel, and clears the field so
        /// repeated Dispose calls skip it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_PingTimer != null)
            {
                _PingTimer.Dispose();
                _PingTimer = null;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
