/*
 * Base for objects that track an IPC connection state and announce changes to it. Subclasses set
 * ConnectionState, and the event fires only on a real change. The Ensure helpers check that an
 * operation may run: they throw in states that forbid it and, in a transitional state, poll until
 * the target state is reached or ten seconds pass.
 */
namespace System.Net.Ipc
{
    public abstract class IpcConnectionStateNotifyingBase : IIpcConnectionStateNotifying
    {
        // Memebers
        private static readonly TimeSpan _DefaultWaitForStateTimeout = TimeSpan.FromSeconds(10);
        private IpcConnectionState _ConnectionState;


        // Events (Public)
        public event EventHandler<IpcConnectionStateEventArgs> ConnectionStateChanged;

        // Virtual Methods (Events)
        protected virtual void OnConnectionStateChanged(IpcConnectionState oldValue, IpcConnectionState newValue)
        {
            var handler = ConnectionStateChanged;
            if (handler != null)
            {
                // Only the new state reaches handlers; oldValue is available only to overrides of
                // this method.
                handler(this, new IpcConnectionStateEventArgs(newValue));
            }
        }


        // Constructors
        protected IpcConnectionStateNotifyingBase()
        {
        }


        // Methods
        protected void EnsureConnected(params IpcConnectionState[] ignoreStates)
        {
            var connectionState = ConnectionState;
            // A call with no arguments passes an empty array rather than null, so every state is
            // checked unless it is listed.
            if ((ignoreStates == null) || (Array.IndexOf(ignoreStates, connectionState) == -1))
            {
                switch (connectionState)
                {
                    case IpcConnectionState.Closed:
                    case IpcConnectionState.Disconnecting:
                        throw GetInvalidStateError(connectionState);
                    case IpcConnectionState.Connecting:
                        // Connecting is treated as soon to be Open: wait up to ten seconds, or a
                        // TimeoutException is thrown.
                        WaitForState(IpcConnectionState.Open, TimeSpan.FromSeconds(10));
                        break;
                    case IpcConnectionState.Open:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        protected void EnsureNotConnected(params IpcConnectionState[] ignoreStates)
        {
            var connectionState = ConnectionState;
            if ((ignoreStates == null) || (Array.IndexOf(ignoreStates, connectionState) == -1))
            {
                switch (connectionState)
                {
                    case IpcConnectionState.Closed:
                        break;
                    case IpcConnectionState.Disconnecting:
                        // Disconnecting is treated as soon to be Closed: wait up to ten seconds,
                        // or a TimeoutException is thrown.
                        WaitForState(IpcConnectionState.Closed, TimeSpan.FromSeconds(10));
                        break;
                    case IpcConnectionState.Open:
                    case IpcConnectionState.Connecting:
                        throw GetInvalidStateError(connectionState);
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        protected void WaitForState(IpcConnectionState state, TimeSpan timeout)
        {
            var timeoutDateTime = DateTime.UtcNow.Add(timeout);
            // Polls every 100 ms instead of waiting on a signal, so the wait can run up to about
            // 100 ms past the timeout. A zero or negative timeout skips the loop and only checks
            // once.
            while ((ConnectionState != state) && (DateTime.UtcNow < timeoutDateTime))
            {
                System.Threading.Thread.Sleep(100);
            }
            // The state is checked again after the loop, so a state reached right at the deadline
            // still counts as success.
            if (ConnectionState != state)
            {
                throw new TimeoutException(string.Format("Timeout waiting for '{0}'", state));
            }
        }
        protected void WaitForState(IpcConnectionState state)
        {
            WaitForState(state, _DefaultWaitForStateTimeout);
        }
        protected static Exception GetInvalidStateError(IpcConnectionState state)
        {
            return new InvalidOperationException(string.Format("Cannot perform operation while in '{0}' state.", state));
        }

        // Properties (Public)
        public IpcConnectionState ConnectionState
        {
            get
            {
                return _ConnectionState;
            }
            protected set
            {
                // Setting the same value raises nothing, and the field is updated before the event
                // so handlers that read ConnectionState see the new value.
                if (_ConnectionState != value)
                {
                    var oldCS = _ConnectionState;
                    _ConnectionState = value;
                    OnConnectionStateChanged(oldCS, value);
                }
            }
        }
    }
}
