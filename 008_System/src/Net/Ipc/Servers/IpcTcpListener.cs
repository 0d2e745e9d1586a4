/*
 * Accepts TCP connections on a thread-pool worker and turns each one into an IpcTcpChannel raised
 * through ChannelConnected. StartListening sets Starting and queues the worker. The worker binds
 * the TcpListener, sets Listening and polls for pending connections until its cancellation token
 * fires. StopListening cancels that token and blocks until the worker's finally block stops the
 * socket and sets None. The state property and guard helpers follow the same rules as
 * IpcListenStateNotifyingBase, so calls made from a transitional state wait up to 10 s or throw.
 */
using System.Diagnostics;
using System.Net.Ipc.Channels;
using System.Net.Sockets;
using System.Threading;


namespace System.Net.Ipc.Servers {
    /// <summary>
    /// Allows IPC communications using TCP/IP. Communications are not secure since cleartext is sent and recieved which
    /// is potentially unsafe.
    /// </summary>
    /// <module name="System.Net" namespace="System.Net.Ipc.Servers">
    internal class IpcTcpListener : IIpcListener, IIpcListenStateNotifying, IDisposable {
        /// <summary>
        /// Limit for the one-argument WaitForState.
        /// </summary>
        private static TimeSpan _DefaultWaitForStateTimeout = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Created by each StartListening and cleared by StopListening, which disposes it once the
        /// worker has finished.
        /// </summary>
        private CancellationTokenSource _CancellationTokenSource;
        /// <summary>
        /// Set to null by Dispose.
        /// </summary>
        private TcpListener _Listener;
        // Fields...
        private IpcListenState _ListenState;

        // Constructors...
        public IpcTcpListener(IPEndPoint endpoint) {
            // Only creates the listener; no socket is bound until StartListening's worker runs.
            this._Listener = new TcpListener(endpoint);
        }

        // Methods...
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Events...
        public event EventHandler<IpcChannelEventArgs> ChannelConnected;

        // Properties...
        public System.Net.EndPoint LocalEndpoint {
            get {
                return this._Listener.LocalEndpoint;
            }
        }

        // Events...
        public event EventHandler<IpcListenStateEventArgs> ListenStateChanged;

        // Properties...
        public IpcListenState ListenState {
            get { return this._ListenState; }
            protected set {
                if(this._ListenState != value) {
                    this._ListenState = value;
                    this.OnListenStateChanged(new IpcListenStateEventArgs(value));
                }
            }
        }

        // Methods...
        public void StartListening() {
            // Throws if already Starting or Listening, and waits for a stop in progress to finish.
            this.EnsureNotListening();
            // Starting stays visible until the worker has bound the socket, so EnsureListening
            // callers wait rather than fail.
            this.ListenState = IpcListenState.Starting;
            try {
                this._CancellationTokenSource = new CancellationTokenSource();
                var token = this._CancellationTokenSource.Token;
                // The worker captures the token, not the field, so StopListening can null the
                // field without affecting the running loop.
                ThreadPool.QueueUserWorkItem((x) => {
                    this.ListeningThread(this._Listener, token);
                });
            }
            catch {
                if(this._CancellationTokenSource != null) {
                    this._CancellationTokenSource.Dispose();
                    this._CancellationTokenSource = null;
                }
                this.ListenState = IpcListenState.None;
            }
        }

        public void StopListening() {
            // Throws from None or Stopping; from Starting it first waits for the worker to reach
            // Listening.
            this.EnsureListening();
            this.ListenState = IpcListenState.Stopping;
            using(var cancellationTokenSource = this._CancellationTokenSource) {
                // Cleared before cancelling so a later Dispose does not dispose the same source a
                // second time.
                this._CancellationTokenSource = null;
                if(cancellationTokenSource != null) {
                    // The worker sees the request at its next loop check, usually within one 500
                    // ms sleep.
                    cancellationTokenSource.Cancel(true);
                    // Blocks until the listening thread sets None in its finally block, which is
                    // after the socket has been stopped and before the source is disposed.
                    this.WaitForState(IpcListenState.None);
                }
            }
            // The thread has normally set None by now, so this returns at once.
            this.WaitForState(IpcListenState.None);
        }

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
        private void ListeningThread(TcpListener listener, CancellationToken cancelToken) {
            try {
                // A stop requested before the worker ran skips binding entirely, though the
                // finally block still sets None.
                if(cancelToken.IsCancellationRequested) {
                    return;
                }
                // Throws TimeoutException if the port cannot be bound within 10 s. The catch below
                // logs it and the finally block returns the state to None.
                StartListener(listener, TimeSpan.FromSeconds(10));
                this.ListenState = IpcListenState.Listening;
                while(!cancelToken.IsCancellationRequested) {
                    Socket socket;
                    if(TryAcceptPendingSocket(listener, out socket)) {
                        this.OnSocketAccepted(socket);
                    }
                    else {
                        // Sleeping when nothing is pending keeps the loop from spinning and bounds
                        // how long cancellation takes to be noticed.
                        Thread.Sleep(500);
                    }
                }
            }
            catch(TimeoutException ex) {
                Debug.WriteLine(ex.Message);
            }
            finally {
                // Runs on every exit path, so the socket is released and None is the last state
                // set; StopListening's wait depends on this.
                if(IsListenerRunning(listener)) {
                    StopListener(listener);
                }
                Native.Win32.SetEvent(cancelToken.WaitHandle);
                this.ListenState = IpcListenState.None;
            }
        }

        /// <summary>
        /// Pending is checked first so AcceptSocket returns at once instead of blocking the loop.
        /// Any error is logged, and the listener is rebound if it lost its endpoint; a
        /// TimeoutException from that rebind escapes to ListeningThread. Returns true only for a
        /// socket that is still connected.
        /// </summary>
        private static bool TryAcceptPendingSocket(TcpListener listener, out Socket result) {
            result = null;
            try {
                if(listener.Pending()) {
                    var socket = listener.AcceptSocket();
                    if(socket.Connected) {
                        result = socket;
                    }
                }
            }
            catch(Exception ex) {
                Debug.WriteLine(ex.Message);
                // Make sure that the listener is listening...
                if(!IsListenerRunning(listener)) {
                    StartListener(listener, TimeSpan.FromSeconds(10));
                }
            }
            return result != null;
        }
        /// <summary>
        /// Raised on the worker thread, so handlers run synchronously inside the accept loop and
        /// delay the next accept.
        /// </summary>
        protected virtual void OnChannelConnected(IIpcChannel client) {
            var handler = this.ChannelConnected;
            if(handler != null) {
                handler(this, new IpcChannelEventArgs(client));
            }
        }
        protected virtual void OnListenStateChanged(IpcListenStateEventArgs e) {
            var handler = this.ListenStateChanged;
            if(handler != null) {
                handler(this, e);
            }
        }
        private void OnSocketAccepted(Socket socket) {
            this.OnChannelConnected(new IpcTcpChannel(socket));
        }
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

        ~IpcTcpListener() {
            this.Dispose(false);
        }
        /// <summary>
        /// Only managed cleanup runs, and only when disposing is true; the listener is stopped
        /// before the reference is dropped. The token source is normally already null after a stop.
        /// </summary>
        protected void Dispose(bool disposing) {
            if(disposing) {
                if(this._Listener != null) {
                    this.IfListeningStop();
                    this._Listener = null;
                }
                if(this._CancellationTokenSource != null) {
                    this._CancellationTokenSource.Dispose();
                    this._CancellationTokenSource = null;
                }
            }
        }
        /// <summary>
        /// Accepts connections for the whole timeout, rebinding the listener whenever it is not
        /// running and invoking the callback for each connected socket. Unlike the worker loop, it
        /// has no cancellation.
        /// </summary>
        private static void AcceptSockets(TcpListener listener, TimeSpan timeout, Action<Socket> onSocketAccepted) {
            var endTime = DateTime.UtcNow.Add(timeout);
            while(DateTime.UtcNow < endTime) {
                if(!IsListenerRunning(listener)) {
                    StartListener(listener, TimeSpan.FromSeconds(10));
                }
                if(listener.Pending()) {
                    var socket = listener.AcceptSocket();
                    if(socket.Connected) {
                        onSocketAccepted(socket);
                    }
                }
                else {
                    Thread.Sleep(500);
                }
            }
        }
        protected static Exception GetInvalidStateError(IpcListenState state) {
            return new InvalidOperationException(string.Format("Cannot perform operation while in '{0}' state.", state));
        }
        /// <summary>
        /// A socket's LocalEndPoint is null until bound, so a non-null value means Start has
        /// succeeded.
        /// </summary>
        private static Boolean IsListenerRunning(TcpListener listener) {
            return listener.Server.LocalEndPoint != null;
        }
        /// <summary>
        /// Calls Start repeatedly, swallowing SocketException, until the socket is bound or the
        /// timeout passes. If still unbound, it throws a parameterless TimeoutException.
        /// </summary>
        private static void StartListener(TcpListener listener, TimeSpan timeout) {
            var endTime = DateTime.UtcNow.Add(timeout);
            while(!IsListenerRunning(listener) && DateTime.UtcNow < endTime) {
                try {
                    listener.Start();
                }
                catch(SocketException ex) {
                    if(ex.ErrorCode == 10048) {
                    }
                }
            }
            if(!IsListenerRunning(listener)) {
                throw new TimeoutException();
            }
        }
        /// <summary>
        /// Stops only a bound listener, so calling it on an unbound one does nothing.
        /// </summary>
        private static void StopListener(TcpListener listener) {
            if(IsListenerRunning(listener)) {
                listener.Stop();
            }
        }
    }
}
