using System;
using System.Net.Ipc.Messages;

namespace System.Net.Ipc.Messengers
{
    /// <summary>
    /// Supports using the common <see cref="IIpcMessenger"/> implementation of 
    /// <see cref="ListenState"/> and <see cref="MessageReceived"/> events and properties.
    /// </summary>
    public abstract partial class IpcMessengerBase : IpcConnectionStateNotifyingBase, IIpcMessenger
    {
        /// <summary>
        /// Implements the <see cref="ListenState"/> property.
        /// </summary>
        private IpcListenState _ListenState;

        /// <summary>
        /// Raised when <see cref="ListenState"/> changes.
        /// </summary>
        public event EventHandler<IpcListenStateEventArgs> ListenStateChanged;

        /// <summary>
        /// Gets or sets the listen state. 
        /// </summary>
        /// <remarks>
        /// Settting the state will raise the <see cref="ListenStateChanged"/> event.
        /// </remarks>
        public IpcListenState ListenState
        {
            get
            {
                return _ListenState;
            }
            protected set
            {
                // Assigning the current value again does nothing and raises no event. The field is
                // updated before the event, so handlers that read ListenState see the new value.
                if (_ListenState != value)
                {
                    _ListenState = value;
                    OnListenStateChanged(new IpcListenStateEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Starts listening.
        /// </summary>
        /// <remarks>
        /// Derived classes implement the actual work in <see cref="StartListening()"/>.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// When <see cref="ListenState"/> is not <see cref="IpcListenState.None"/>.
        /// </exception>
        void IIpcListenStateNotifying.StartListening()
        {
            // Connection is checked first, so a disconnected messenger throws even when it is not
            // listening. A messenger still Stopping gets up to 10 seconds to reach None before
            // StartListening runs. Starting or Listening throws InvalidOperationException.
            EnsureConnected();
            EnsureNotListening();
            StartListening();
        }

        /// <summary>
        /// Stops listening.
        /// </summary>
        /// <remarks>
        /// Derived classes implement the actual work in <see cref="StopListening()"/>.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// When <see cref="ConnectionState"/> is not <see cref="IpcConnectionState.Connected"/>.
        /// -and/or-
        /// When <see cref="ListenState"/> is not <see cref="IpcListenState.Listening"/>.
        /// </exception>
        void IIpcListenStateNotifying.StopListening()
        {
            // If listening is still Starting, this waits up to 10 seconds for Listening and
            // otherwise throws TimeoutException. None or Stopping throws
            // InvalidOperationException.
            EnsureConnected();
            EnsureListening();
            StopListening();
        }

        /// <summary>
        /// Implements starting to listen.
        /// </summary>
        protected abstract void StartListening();

        /// <summary>
        /// Implements stopping to listen.
        /// </summary>
        protected abstract void StopListening();

        /// <summary>
        /// See <see cref="IIpcMessenger.MessageReceived"/> for more information.
        /// </summary>
        public event EventHandler<IpcMessageEventArgs> MessageReceived;


        /// <summary>
        /// Implements the <see cref="LastReceivedMessageTime"/> property.
        /// </summary>
        private DateTime _LastReceivedMessageTime;

        /// <summary>
        /// Implements the <see cref="LastSentMessageTime"/> property.
        /// </summary>
        private DateTime _LastSentMessageTime;

        /// <summary>
        /// See <see cref="IIpcMessenger.LastReceivedMessageTime"/> for more information.
        /// </summary>
        public DateTime LastReceivedMessageTime
        {
            // Holds DateTime.MinValue until the first message is received.
            get { return _LastReceivedMessageTime; }
            protected set { _LastReceivedMessageTime = value; }
        }

        /// <summary>
        /// See <see cref="IIpcMessenger.LastSentMessageTime"/> for more information.
        /// </summary>
        public DateTime LastSentMessageTime
        {
            get { return _LastSentMessageTime; }
            protected set { _LastSentMessageTime = value; }
        }

        void IIpcMessenger.SendMessage(IIpcMessage message)
        {
            EnsureConnected();
            SendMessage(message);
            // Stamped in UTC only after SendMessage returns, so a send that throws leaves the
            // previous time in place.
            LastSentMessageTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Implements sending an <see cref="IIpcMessage"/>.
        /// </summary>
        protected abstract void SendMessage(IIpcMessage message);


        /// <summary>
        /// Ensures that the messenger is in the <see cref="IpcListenState.Listening"/> state 
        /// or throws an error.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// When <see cref="ListenState"/> is not <see cref="IpcListenState.Listening"/>.
        /// </exception>
        protected void EnsureListening(params IpcListenState[] ignoreStates)
        {
            IpcListenState connectionState = this.ListenState;
            // States passed in ignoreStates skip the check entirely. With no arguments the array
            // is empty and IndexOf returns -1. An explicit null array also means nothing is
            // ignored.
            if (ignoreStates == null || Array.IndexOf(ignoreStates, connectionState) == -1)
                switch (connectionState)
                {
                    case IpcListenState.None:
                    case IpcListenState.Stopping:
                        throw GetInvalidStateError(connectionState);
                    case IpcListenState.Starting:
                        WaitForState(IpcListenState.Listening, TimeSpan.FromSeconds(10));
                        break;
                    case IpcListenState.Listening:
                        break;
                    default:
                        // Reached only for a value outside the four defined states, such as one
                        // cast from an integer.
                        throw new ArgumentOutOfRangeException();
                }
        }

        /// <summary>
        /// Ensures that the messenger is not in the <see cref="IpcListenState.Listening"/>
        /// state or throws an error.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// When <see cref="ListenState"/> is not <see cref="IpcListenState.None"/>.
        /// </exception>
        protected void EnsureNotListening(params IpcListenState[] ignoreStates)
        {
            IpcListenState connectionState = this.ListenState;
            if (ignoreStates == null || Array.IndexOf(ignoreStates, connectionState) == -1)
                switch (connectionState)
                {
                    case IpcListenState.None:
                        break;
                    case IpcListenState.Stopping:
                        WaitForState(IpcListenState.None, TimeSpan.FromSeconds(10));
                        break;
                    case IpcListenState.Starting:
                    case IpcListenState.Listening:
                        throw GetInvalidStateError(connectionState);
                    default:
                        throw new ArgumentOutOfRangeException();
                }
        }

        /// <summary>
        /// Stops the messenger from listening if it is listening or starting to listen.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// When <see cref="ListenState"/> is not both
        /// <see cref="IpcListenState.None"/> (<see cref="IpcListenState.Stopping"/>) -or-
        /// <see cref="IpcListenState.Listening"/> (<see cref="IpcListenState.Starting"/>).
        /// </exception>
        protected void IfListeningStop()
        {
            // Each wait uses the 10 second default, so the Starting case can block for about 20
            // seconds plus the time StopListening takes. StopListening is called directly, without
            // the connection check the interface method makes.
            switch (ListenState)
            {
                case IpcListenState.None:
                    break;
                case IpcListenState.Stopping:
                    WaitForState(IpcListenState.None);
                    break;
                case IpcListenState.Starting:
                    WaitForState(IpcListenState.Listening);
                    StopListening();
                    WaitForState(IpcListenState.None);
                    break;
                case IpcListenState.Listening:
                    StopListening();
                    WaitForState(IpcListenState.None);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Called when <see cref="ListenState"/> is changed.
        /// </summary>
        protected virtual void OnListenStateChanged(IpcListenStateEventArgs e)
        {
            if (ListenStateChanged != null)
                ListenStateChanged(this, e);
        }

        /// <summary>
        /// Called when a message is received to handle the <see cref="MessageReceived"/> event.
        /// </summary>
        protected virtual void OnMessageReceived(IpcMessageEventArgs e)
        {
            // The time is recorded before handlers run, so it updates even with no subscribers or
            // when a handler throws.
            LastReceivedMessageTime = DateTime.UtcNow;
            if (MessageReceived != null)
                MessageReceived(this, e);
        }

        /// <summary>
        /// Stops the executing thread until <see cref="ListenState"/> reaches the specified state.
        /// </summary>
        /// <exception cref="TimeoutException">If the wait times out before the state changes.</exception>
        protected void WaitForState(IpcListenState state, TimeSpan timeout)
        {
            // The deadline uses UtcNow, so local clock changes such as daylight saving do not
            // stretch or shorten it. A zero or negative timeout skips the loop and leaves only the
            // final check.
            DateTime timeoutTime = DateTime.UtcNow.Add(timeout);
            // Polls every 100 ms, so a state change is seen up to about 100 ms late and the wait
            // can overrun the timeout by that much.
            while (ListenState != state && DateTime.UtcNow < timeoutTime)
                System.Threading.Thread.Sleep(100);

            // Checked again after the loop, so a state reached right at the deadline still counts
            // as success.
            if (ListenState != state)
                throw new TimeoutException(
                    String.Format("Timeout waiting for '{0}'", state));
        }
        /// <summary>
        /// Stops the executing thread until <see cref="ListenState"/> reaches the specified state,
        /// or an arbitrary amount of time elapses.
        /// </summary>
        /// <exception cref="TimeoutException">If the wait times out before the state changes.</exception>
        protected void WaitForState(IpcListenState state)
        {
            WaitForState(state, _DefaultWaitForStateTimeout);
        }
        /// <summary>
        /// Same 10 second limit as the explicit waits in EnsureListening and EnsureNotListening.
        /// </summary>
        private static readonly TimeSpan _DefaultWaitForStateTimeout = TimeSpan.FromSeconds(10);
    }
}
