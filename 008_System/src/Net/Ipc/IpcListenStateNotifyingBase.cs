/*
 * Holds a listener's state and raises ListenStateChanged whenever a subclass assigns a different
 * value. The actual start and stop work is left to the abstract StartListening and StopListening.
 * The guard helpers either return, throw InvalidOperationException for a wrong state, or poll with
 * WaitForState until a transitional state settles. That polling only succeeds if another thread
 * moves the state on. Disposal stops a listener that is in the Listening state.
 */
using System.Net.Ipc.Channels;
using System.Threading;

using Win = System.Native.Win32;

namespace System.Net.Ipc {
    /// <summary>
    /// Base IPC listener which exposes a common listener interface and implements notifying state
    /// lifetime management.
    /// </summary>
    /// <module name="System.Net" namespace="System.Net.Ipc">
    public abstract class IpcListenStateNotifyingBase : IIpcListenStateNotifying, IDisposable {
        /// <summary>
        /// Ten-second limit used by the one-argument WaitForState.
        /// </summary>
        private static TimeSpan _DefaultWaitForStateTimeout = TimeSpan.FromSeconds(10);
        // Fields...
        private IpcListenState _ListenState;

        // Constructors...
        protected IpcListenStateNotifyingBase() {
        }

        // Methods...
        public abstract void StartListening();
        public abstract void StopListening();

        // Methods...
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Events...
        public event EventHandler<IpcListenStateEventArgs> ListenStateChanged;

        // Properties...
        public IpcListenState ListenState {
            get { return this._ListenState; }
            protected set {
                // Assigning the current value again raises no event.
                if(this._ListenState != value) {
                    this._ListenState = value;
                    this.OnListenStateChanged(new IpcListenStateEventArgs(value));
                }
            }
        }

        /// <summary>
        /// Any state listed in ignoreStates skips the check; with no arguments the array is empty,
        /// so the check runs. From Starting it waits up to 10 s for Listening and throws
        /// TimeoutException if that never arrives.
        /// </summary>
        protected void EnsureListening(params IpcListenState[] ignoreStates) {
            var state = this.ListenState;
            if(ignoreStates == null || Array.IndexOf(ignoreStates, state) == -1) {
                switch(state) {
                    case IpcListenState.None:
                    case IpcListenState.Stopping:
                        throw GetInvalidStateError(state);
                    case IpcListenState.Starting:
                        this.WaitForState(IpcListenState.Listening, TimeSpan.FromSeconds(10));
                        break;
                    case IpcListenState.Listening:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        /// <summary>
        /// Mirror of EnsureListening: None passes, Stopping waits up to 10 s for None, and Starting
        /// or Listening throws.
        /// </summary>
        protected void EnsureNotListening(params IpcListenState[] ignoreStates) {
            var state = this.ListenState;
            if(ignoreStates == null || Array.IndexOf(ignoreStates, state) == -1) {
                switch(state) {
                    case IpcListenState.None:
                        break;
                    case IpcListenState.Stopping:
                        this.WaitForState(IpcListenState.None, TimeSpan.FromSeconds(10));
                        break;
                    case IpcListenState.Starting:
                    case IpcListenState.Listening: throw GetInvalidStateError(state);
                    default: throw new ArgumentOutOfRangeException();
                }
            }
        }
        /// <summary>
        /// Brings the listener to None from any state. From Starting it first waits for Listening
        /// so StopListening's own guard passes, then stops and waits for None.
        /// </summary>
        protected void IfListeningStop() {
            switch(this.ListenState) {
                case IpcListenState.None:
                    break;
                case IpcListenState.Stopping:
                    this.WaitForState(IpcListenState.None);
                    break;
                case IpcListenState.Starting:
                    this.WaitForState(IpcListenState.Listening);
                    this.StopListening();
                    this.WaitForState(IpcListenState.None);
                    break;
                case IpcListenState.Listening:
                    this.StopListening();
                    this.WaitForState(IpcListenState.None);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        /// <summary>
        /// Copies the delegate before the null check, so an unsubscribe on another thread between
        /// the check and the call cannot leave a null invocation.
        /// </summary>
        protected virtual void OnListenStateChanged(IpcListenStateEventArgs e) {
            var handler = this.ListenStateChanged;
            if(handler != null) {
                handler(this, e);
            }
        }
        /// <summary>
        /// Polls every 100 ms, so a 10 s timeout gives about 100 checks. The state is checked once
        /// more after the loop, so reaching it right at the deadline still succeeds.
        /// </summary>
        protected void WaitForState(IpcListenState state, TimeSpan timeout) {
            var endTime = DateTime.UtcNow.Add(timeout);
            while(this.ListenState != state && DateTime.UtcNow < endTime) {
                Thread.Sleep(100);
            }
            if(this.ListenState != state) {
                throw new TimeoutException(string.Format("Timeout waiting for '{0}'", state));
            }
        }
        protected void WaitForState(IpcListenState state) {
            WaitForState(state, _DefaultWaitForStateTimeout);
        }

        // Virtual methods...
        ~IpcListenStateNotifyingBase() {
            this.Dispose(false);
        }
        /// <summary>
        /// The disposing flag is not consulted: a Listening instance is stopped either way, while
        /// Starting or Stopping instances are left as they are.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if(this.ListenState == IpcListenState.Listening) {
                this.StopListening();
            }
        }
        protected static Exception GetInvalidStateError(IpcListenState state) {
            return new InvalidOperationException(string.Format("Cannot perform operation while in '{0}' state.", state));
        }
    }
}
