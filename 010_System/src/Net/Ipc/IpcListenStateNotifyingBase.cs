/*
 * Tracks a listener's state (None, Starting, Listening, Stopping) and raises ListenStateChanged on
 * each real change. Derived classes get guards that check a state, wait for one or force a stop
 * before an operation. Waiting polls ListenState every 100 ms until another thread moves it to the
 * wanted state or a timeout passes, which is ten seconds by default. Dispose and the finalizer
 * stop the listener only when it is fully Listening.
 */
using System.Threading;

namespace System.Net.Ipc
{
	public abstract class IpcListenStateNotifyingBase : IIpcListenStateNotifying, IDisposable
	{
		private static TimeSpan _DefaultWaitForStateTimeout = TimeSpan.FromSeconds(10);

		private IpcListenState _ListenState;

		public event EventHandler<IpcListenStateEventArgs> ListenStateChanged;

		public abstract void StartListening();
		public abstract void StopListening();
		public void Dispose()
		{
			Dispose(disposing: true);

			GC.SuppressFinalize(this);
		}

		public IpcListenState ListenState
		{
			get
			{
				return _ListenState;
			}
			protected set
			{
				// Setting the same value again raises no event, and handlers run synchronously on
				// the thread that sets the state.
				if (_ListenState != value)
				{
					_ListenState = value;
					OnListenStateChanged(new IpcListenStateEventArgs(value));
				}
			}
		}

		/// <summary>
		/// States listed in ignoreStates pass unchecked; a call with no arguments passes an empty
		/// array, not null, so every state is checked. Starting waits up to 10 s for Listening,
		/// while None and Stopping throw InvalidOperationException.
		/// </summary>
		protected void EnsureListening(params IpcListenState[] ignoreStates)
		{
			var listenState = ListenState;

			if (ignoreStates == null || Array.IndexOf(ignoreStates, listenState) == -1)
			{
				switch (listenState)
				{
					case IpcListenState.None:
					case IpcListenState.Stopping:
						throw GetInvalidStateError(listenState);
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
		/// This mirrors EnsureListening: None passes, Stopping waits up to 10 s for None, and
		/// Starting or Listening throws.
		/// </summary>
		protected void EnsureNotListening(params IpcListenState[] ignoreStates)
		{
			var listenState = ListenState;

			if (ignoreStates == null || Array.IndexOf(ignoreStates, listenState) == -1)
			{
				switch (listenState)
				{
					case IpcListenState.None:
						break;
					case IpcListenState.Stopping:
						WaitForState(IpcListenState.None, TimeSpan.FromSeconds(10));
						break;
					case IpcListenState.Starting:
					case IpcListenState.Listening:
						throw GetInvalidStateError(listenState);
					default:
						throw new ArgumentOutOfRangeException();
				}
			}
		}
		protected void IfListeningStop()
		{
			switch (ListenState)
			{
				case IpcListenState.None:
					break;
				case IpcListenState.Stopping:
					WaitForState(IpcListenState.None);
					break;
				// A start in progress must reach Listening before StopListening is called, so this
				// path can spend up to two default timeouts.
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
		protected virtual void OnListenStateChanged(IpcListenStateEventArgs e)
		{
			var handler = ListenStateChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}
		protected void WaitForState(IpcListenState state, TimeSpan timeout)
		{
			// A zero or negative timeout puts the deadline in the past, so the state is checked
			// only once before the throw.
			var timeoutTime = DateTime.UtcNow.Add(timeout);

			while (ListenState != state && DateTime.UtcNow < timeoutTime)
			{
				Thread.Sleep(100);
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

		~IpcListenStateNotifyingBase()
		{
			Dispose(disposing: false);
		}
		protected virtual void Dispose(bool disposing)
		{
			if (ListenState == IpcListenState.Listening)
			{
				StopListening();
			}
		}

		protected static Exception GetInvalidStateError(IpcListenState state)
		{
			return new InvalidOperationException(string.Format("Cannot perform operation while in '{0}' state.", state));
		}
	}
}
