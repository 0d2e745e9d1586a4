/*
 * Accepts TCP connections on a local end point and wraps each accepted socket in an IpcTcpChannel
 * that is reported through ChannelConnected. StartListening queues a pool-thread loop that starts
 * the TcpListener, retrying for up to 10 s, and then checks for pending connections every 500 ms.
 * StopListening cancels the loop and waits until its finally block sets ListenState back to None.
 * Each change of ListenState raises ListenStateChanged. The Ensure helpers throw or wait depending
 * on the current state.
 */
using System.Net.Ipc.Channels;
using System.Net.Ipc.Clients;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

namespace System.Net.Ipc.Servers
{
	internal class IpcTcpListener : IIpcListener, IDisposable
	{
		/// <summary>
		/// Used by WaitForState when no timeout is passed.
		/// </summary>
		private static TimeSpan _DefaultWaitForStateTimeout = TimeSpan.FromSeconds(10);

		/// <summary>
		/// Created anew on each StartListening, and its wait handle is signalled by the worker as
		/// it ends.
		/// </summary>
		private CancellationTokenSource _CancellationTokenSource;
		private TcpListener _Listener;
		/// <summary>
		/// Written both by callers and by the pool thread, and polled by WaitForState.
		/// </summary>
		private IpcListenState _ListenState;

		private EventHandler<IpcChannelEventArgs> _ChannelConnectedDelegate;

		private EventHandler<IpcListenStateEventArgs> _ListenStateChangedDelegate;

		public event EventHandler<IpcChannelEventArgs> ChannelConnected
		{
			// Lock-free add: builds the combined delegate and stores it only if no other thread
			// changed the field meanwhile; otherwise it reads again and retries.
			add { EventHandler<IpcChannelEventArgs> original, target; do { original = this._ChannelConnectedDelegate; target = (EventHandler<IpcChannelEventArgs>)Delegate.Combine(original, value); }
				while (original != System.Threading.Interlocked.CompareExchange(ref this._ChannelConnectedDelegate, target, original)); }

			// Same compare-exchange retry as add, using Delegate.Remove.
			remove { EventHandler<IpcChannelEventArgs> original, target; do { original = _ChannelConnectedDelegate; target = (EventHandler<IpcChannelEventArgs>)Delegate.Remove(original, value); }
				while (original != System.Threading.Interlocked.CompareExchange(ref _ChannelConnectedDelegate, target, original)); }
		}

		/// <summary>
		/// The listener is only created here; ListeningThread starts it.
		/// </summary>
		public IpcTcpListener(IPEndPoint endpoint)
		{
			_Listener = new TcpListener(endpoint);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public EndPoint LocalEndpoint
		{
			get { return _Listener.LocalEndpoint; }
		}

		public event EventHandler<IpcListenStateEventArgs> ListenStateChanged
		{
			add { EventHandler<IpcListenStateEventArgs> original, target; do { original = this._ListenStateChangedDelegate; target = (EventHandler<IpcListenStateEventArgs>)Delegate.Combine(original, value); }
				while (original != System.Threading.Interlocked.CompareExchange(ref this._ListenStateChangedDelegate, target, original)); }

			remove { EventHandler<IpcListenStateEventArgs> original, target; do { original = _ListenStateChangedDelegate; target = (EventHandler<IpcListenStateEventArgs>)Delegate.Remove(original, value); }
				while (original != System.Threading.Interlocked.CompareExchange(ref _ListenStateChangedDelegate, target, original)); }
		}

		public IpcListenState ListenState
		{
			get { return _ListenState; }
			// The event fires only on an actual change, on whichever thread sets the state, which
			// can be the pool thread.
			protected set {
                if (_ListenState != value)
                {
                    _ListenState = value;
                    OnListenStateChanged(new IpcListenStateEventArgs(value));
                }
            }
		}

		/// <summary>
		/// The worker changes Starting to Listening once the listener runs. If queueing throws, the
		/// source is disposed, the state returns to None and the exception is not rethrown.
		/// </summary>
		public void StartListening()
		{
			EnsureNotListening();
			ListenState = IpcListenState.Starting;

			try
			{
				_CancellationTokenSource = new CancellationTokenSource();
				CancellationToken token = _CancellationTokenSource.Token;
				// The token is captured in a local, so the worker keeps this run's token after
				// StopListening clears the field.
				ThreadPool.QueueUserWorkItem(_ => ListeningThread(_Listener, token));
			}
			catch
			{
				if (_CancellationTokenSource != null)
				{
					_CancellationTokenSource.Dispose();
					_CancellationTokenSource = null;
				}
				ListenState = IpcListenState.None;
			}
		}

		public void StopListening()
		{
			EnsureListening();
			ListenState = IpcListenState.Stopping;

			// The field is cleared before cancel. Cancel already signals the handle, so it is the
			// wait for None that waits for the worker's finally block, which still uses the token.
			using (CancellationTokenSource _ = _CancellationTokenSource)
			{
				_CancellationTokenSource = null;
				if (_ != null)
				{
					_.Cancel(true);
					_.Token.WaitHandle.WaitOne();
				}
				WaitForState(IpcListenState.None);
			}
		}

		/// <summary>
		/// Passes when Listening. It waits up to 10 s when Starting and throws when None or
		/// Stopping, unless the current state is among ignoreStates. For example,
		/// EnsureListening(IpcListenState.Stopping) returns quietly while stopping.
		/// </summary>
		protected void EnsureListening(params IpcListenState[] ignoreStates)
		{
			IpcListenState state = ListenState;
			// Calling with no arguments gives an empty array, so IndexOf returns -1 and the check
			// runs.
			if (ignoreStates == null || Array.IndexOf(ignoreStates, state) == -1)
			{
				switch (state)
				{
					case IpcListenState.None:
					case IpcListenState.Stopping:
						throw GetInvalidStateError(state);
					case IpcListenState.Starting:
						WaitForState(IpcListenState.Listening, TimeSpan.FromSeconds(10));
						break;
					case IpcListenState.Listening:
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// Passes when None and waits up to 10 s when Stopping. It throws when Starting or
		/// Listening, unless the state is listed in ignoreStates.
		/// </summary>
		protected void EnsureNotListening(params IpcListenState[] ignoreStates)
		{
			IpcListenState state = ListenState;
			if (ignoreStates == null || Array.IndexOf(ignoreStates, state) == -1)
			{
				switch (state)
				{
					case IpcListenState.None:
						break;
					case IpcListenState.Stopping:
						WaitForState(IpcListenState.None, TimeSpan.FromSeconds(10));
						break;
					case IpcListenState.Starting:
					case IpcListenState.Listening:
						throw GetInvalidStateError(state);
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}

		/// <summary>
		/// Brings any state to None. Starting first waits for Listening, because StopListening
		/// accepts only a running listener.
		/// </summary>
		protected void IfListeningStop()
		{
			switch (ListenState)
			{
				case IpcListenState.None:
					return;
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

		private void ListeningThread(TcpListener listener, CancellationToken cancelToken)
		{
			try
			{
				if (cancelToken.IsCancellationRequested)
				{
					return;
				}

				// Throws TimeoutException if the listener cannot start within 10 s; the catch
				// below handles it.
				StartListener(listener, TimeSpan.FromSeconds(10));
				// Listening is set only after the listener is bound, so EnsureListening waiting on
				// Starting sees a working listener.
				ListenState = IpcListenState.Listening;

				while (!cancelToken.IsCancellationRequested)
				{
					Socket workingSocket;
					// When nothing is pending the loop sleeps 500 ms, so a cancellation is noticed
					// within about that long.
					if (TryAcceptPendingSocket(listener, out workingSocket))
					{
						OnSocketAccepted(workingSocket);
					}
					else
					{
						System.Threading.Thread.Sleep(500);
					}
				}
			}
			catch (TimeoutException ex)
			{
				// A port still in use after the start timeout ends the loop here; an exception
				// left to the pool thread would end the process.
				System.Diagnostics.Debug.WriteLine(ex.Message);
			}
			finally
			{
				// The listener is stopped and the handle signalled before the state becomes None,
				// which is what StopListening waits for.
				if (IsListenerRunning(listener))
				{
					StopListener(listener);
				} System.Native.Win32.SetEvent(cancelToken.WaitHandle);
				ListenState = IpcListenState.None;
			}
		}

		/// <summary>
		/// Checking Pending first keeps AcceptSocket from blocking. Any exception is logged, and a
		/// listener that is no longer running is restarted, which can throw TimeoutException out to
		/// ListeningThread. Returns true only with a connected socket.
		/// </summary>
		private static bool TryAcceptPendingSocket(TcpListener listener, out Socket result)
		{
			result = null;

			try
			{
				if (listener.Pending())
				{
					Socket socket = listener.AcceptSocket();
					if (socket.Connected)
					{
						result = socket;
					}
				}
			}
			catch (Exception ex)
			{
				System.Diagnostics.Debug.WriteLine(ex.Message);
				if (!IsListenerRunning(listener))
				{
					StartListener(listener, TimeSpan.FromSeconds(10));
				}
			}
			return (result != null);
		}

		/// <summary>Raises the '<see cref="IpcTcpListener.ChannelConnected" />' event.</summary>
		/// <param name="client">The newly connected channel.</param>
		protected virtual void OnChannelConnected(IIpcChannel client)
		{
			// Copying the delegate to a local keeps a concurrent remove from changing it between
			// the null check and the call.
			EventHandler<IpcChannelEventArgs> handler = this._ChannelConnectedDelegate;
			handler?.Invoke(this, new IpcChannelEventArgs(client));
		}

		protected virtual void OnListenStateChanged(IpcListenStateEventArgs e)
		{
			EventHandler<IpcListenStateEventArgs> handler = this._ListenStateChangedDelegate;
			handler?.Invoke(this, e);
		}

		private void OnSocketAccepted(Socket socket)
		{
			// The socket is already connected, so the new channel starts in the Open state.
			OnChannelConnected(new IpcTcpChannel(socket));
		}

		/// <summary>
		/// Polls every 100 ms until the state matches or the deadline passes; the default 10 s
		/// allows about 100 checks. Throws TimeoutException if the state still differs.
		/// </summary>
		protected void WaitForState(IpcListenState state, TimeSpan timeout)
		{
			DateTime endTime = DateTime.UtcNow.Add(timeout);
			while (ListenState != state && DateTime.UtcNow < endTime)
			{
				System.Threading.Thread.Sleep(100);
			}
			if (ListenState != state)
			{
				throw new TimeoutException(string.Format("Timeout waiting for '{0}'", state));
			}
		}

		protected void WaitForState(IpcListenState state)
		{
			WaitForState(state, _DefaultWaitForStateTimeout);
		}

		/// <summary>Low-level finalizer.</summary>
		~IpcTcpListener() { Dispose(disposing: false); }

		/// <summary>
		/// Only the disposing path acts; the finalizer path does nothing. IfListeningStop waits for
		/// the worker's finally block, which stops the TcpListener before the field is cleared.
		/// </summary>
		protected void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				if (_Listener != null)
				{
					IfListeningStop();
					_Listener = null;
				}
				if (_CancellationTokenSource != null)
				{
					_CancellationTokenSource.Dispose();
					_CancellationTokenSource = null;
				}
			}
		}

		// -------------------- STATIC HELPERS --------------------

		private static void AcceptSockets(TcpListener listener, TimeSpan timeout, Action<Socket> onSocketAccepted)
		{
			// Until the deadline, restarts the listener if it is not running and passes each
			// connected accepted socket to the callback, sleeping 500 ms when nothing is pending.
			DateTime endTime = DateTime.UtcNow.Add(timeout);
			while (DateTime.UtcNow < endTime)
			{
				if (!IsListenerRunning(listener))
				{
					StartListener(listener, TimeSpan.FromSeconds(10));
				}
				if (listener.Pending())
				{
					Socket socket = listener.AcceptSocket();
					if (socket.Connected)
					{
						onSocketAccepted(socket);
					}
				}
				else
				{
					System.Threading.Thread.Sleep(500);
				}
			}
		}

		/// <summary>
		/// Returns the exception instead of throwing it, so callers write throw themselves.
		/// </summary>
		protected static Exception GetInvalidStateError(IpcListenState state)
		{
			return new InvalidOperationException(string.Format("Cannot perform operation while in '{0}' state.", state));
		}

		/// <summary>
		/// A bound local end point on the underlying socket is taken as the sign that the listener
		/// has started.
		/// </summary>
		private static bool IsListenerRunning(TcpListener listener) { return listener.Server.LocalEndPoint != null; }

		/// <summary>
		/// Retries Start immediately until the listener is bound or the deadline passes. Every
		/// SocketException is swallowed, whether or not its code is 10048. Throws TimeoutException
		/// if the listener is still not running.
		/// </summary>
		private static void StartListener(TcpListener listener, TimeSpan timeout)
		{
			DateTime endTime = DateTime.UtcNow.Add(timeout);
			while (!IsListenerRunning(listener) && DateTime.UtcNow < endTime)
			{
				try
				{
					listener.Start();
				}
				catch (SocketException sockEx)
				{
					if (sockEx.ErrorCode == 10048)
					{
						// Address is already in use -- ignore it
					}
				}
			}
			if (!IsListenerRunning(listener))
			{
				throw new TimeoutException();
			}
		}

		/// <summary>
		/// Stop is called only on a running listener.
		/// </summary>
		private static void StopListener(TcpListener listener)
		{
			if (IsListenerRunning(listener))
			{
				listener.Stop();
			}
		}
	}
}
