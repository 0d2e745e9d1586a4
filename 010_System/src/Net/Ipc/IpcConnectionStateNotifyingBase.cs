using System;

using TimeoutException = System.TimeoutException;
using Thread = System.Threading.Thread;


namespace System.Net.Ipc
{
	/// <summary>
	/// Represents the base implementation for a subclass that implements the <see cref="IIpcConnectionStateNotifying"/> interface.
	/// </summary>
	public abstract class IpcConnectionStateNotifyingBase : IIpcConnectionStateNotifying
	{
		/// <summary>
		/// The default amount of time in which the
		/// <see cref="IpcConnectionStateNotifyingBase.WaitForState(IpcConnectionState)"/> method should
		/// wait for a state before throwing a <see cref="TimeoutException"/>. This field is read-only.
		/// </summary>
		private static readonly TimeSpan _DefaultWaitForStateTimeout = TimeSpan.FromSeconds(10);

		/// <summary>
		/// Defaults to the enum's zero value until a subclass sets the state.
		/// </summary>
		private IpcConnectionState _ConnectionState;


		/// <summary>
		/// Occurs when the <see cref="ConnectionState"/> property
		/// of the <see cref="IIpcConnectionStateNotifying"/> instance has changed.
		/// </summary>
		public event EventHandler<IpcConnectionStateEventArgs> ConnectionStateChanged;


		/// <summary>
		/// Gets the current conection state of the <see cref="IIpcConnectionStateNotifying"/> object.
		/// </summary>
		public IpcConnectionState ConnectionState
		{
			get { return _ConnectionState; }
			protected set
			{
				// Setting the same value again raises no event, so subscribers only see real
				// transitions.
				if (_ConnectionState == value)
					return;

				// Setup event variables
				var old = _ConnectionState;

				// Update the state
				_ConnectionState = value;

				// Bubble-up event
				OnConnectionStateChanged(old, value);
			}
		}


		/// <summary>
		/// Ensures the underlying connection is opened, or helps transition states automatically if possible. Throws
		/// an exception if the operation cannot be performed.
		/// </summary>
		/// <param name="ignoreStates">Connection states that should be ignored.</param>
		/// <exception cref="System.InvalidOperationException">
		/// The object is not in a state it can wait for an transition to complete, such
		/// as in the Closed state instead of having the ability to await it opening automatically via the
		/// <see cref="IpcConnectionState.Connecting"/> state.
		/// </exception>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// An unknown enumeration value is in the <see cref="ConnectionState"/> property.
		/// </exception>
		/// <exception cref="System.TimeoutException">
		/// The connection was never opened.
		/// </exception>
		protected void EnsureConnected(params IpcConnectionState[] ignoreStates)
		{
			// Throw exception if necessary
			var state = ConnectionState;
			// A state listed in ignoreStates returns at once without a check or wait; a null array
			// ignores nothing.
			if (ignoreStates != null && Array.IndexOf(ignoreStates, state) != -1) return;

			switch (state)
			{
				// Closed and Disconnecting cannot turn into Open without a new connect, so waiting
				// would be pointless.
				case IpcConnectionState.Closed:
				case IpcConnectionState.Disconnecting:
					// If the state is not transient or closed, cant assume connected, so throw an error.
					throw GetInvalidStateError(state);
				case IpcConnectionState.Connecting:
					// Connecting is transient, so the call blocks up to 10 seconds for Open and
					// throws TimeoutException if it never arrives.
					WaitForState(IpcConnectionState.Open, TimeSpan.FromSeconds(10));
					break;
				case IpcConnectionState.Open:
					// No need to do anything, already open
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Ensures the underlying connection is closed, or helps transition states automatically if possible. Throws
		/// an exception if the operation cannot be performed.
		/// </summary>
		/// <param name="ignoreStates">Connection states that should be ignored.</param>
		/// <exception cref="System.InvalidOperationException">
		/// The object is not in a state it can wait for an transition to complete, such
		/// as in the Open state instead of having the ability to await it closing automatically via the
		/// <see cref="IpcConnectionState.Disconnecting"/> state.
		/// </exception>
		/// <exception cref="System.ArgumentOutOfRangeException">
		/// An unknown enumeration value is in the <see cref="ConnectionState"/> property.
		/// </exception>
		/// <exception cref="System.TimeoutException">
		/// The connection was never closed.
		/// </exception>
		protected void EnsureNotConnected(params IpcConnectionState[] ignoreStates)
		{
			// Throw exception if necessary
			var state = ConnectionState;
			// Same ignore rule as EnsureConnected: a matching state skips all checks.
			if (ignoreStates != null && Array.IndexOf(ignoreStates, state) != -1) return;

			switch (state)
			{
				case IpcConnectionState.Closed:
					// No need to do anything, already closed
					break;
				case IpcConnectionState.Disconnecting:
					// Disconnecting is awaited for up to 10 seconds; Open and Connecting throw
					// because they will not close on their own.
					WaitForState(IpcConnectionState.Closed, TimeSpan.FromSeconds(10));
					break;
				case IpcConnectionState.Open:
				case IpcConnectionState.Connecting:
					// If the state is not transient or closed, cant assume disconnected, so throw an error.
					throw GetInvalidStateError(state);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Raised when the value of the <see cref="ConnectionState"/> property has changed.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnConnectionStateChanged(IpcConnectionState oldValue, IpcConnectionState newValue)
		{
			// Bubble-up event
			var handler = ConnectionStateChanged;
			if (handler != null)
			{
				// Only the new state is passed on; oldValue is available to overrides but not to
				// event subscribers.
				handler.Invoke(this, new IpcConnectionStateEventArgs(newValue));
			}
		}

		/// <summary>
		/// Blocks (does not return) until the <see cref="ConnectionState"/>
		/// is equal to the specified value or the <paramref name="timeout"/> is exceeded.
		/// </summary>
		/// <param name="state">The <see cref="IpcConnectionState"/> to wait for completion.</param>
		/// <param name="timeout">Time to wait.</param>
		/// <exception cref="System.TimeoutException">
		/// The state is not reached before the timeout occurs.
		/// </exception>
		protected void WaitForState(IpcConnectionState state, TimeSpan timeout)
		{
			// Compute end time
			DateTime endTime = DateTime.UtcNow.Add(timeout);

			// Block (do not return) until the correct state is found
			// or time runs out.
			while (ConnectionState != state && DateTime.UtcNow < endTime)
			{
				// Sleep the current thread
				Thread.Sleep(100);
			}

			// Verify in correct state
			if (ConnectionState != state)
			{
				// A zero or negative timeout checks once and throws unless the state already
				// matches.
				throw new TimeoutException(String.Format("Timeout waiting for '{0}'", state));
			}
		}

		/// <summary>
		/// Blocks (does not return) until the <see cref="ConnectionState"/>
		/// is equal to the specified value or 10 seconds has elapsed.
		/// </summary>
		/// <param name="state">The <see cref="IpcConnectionState"/> to wait for completion.</param>
		/// <exception cref="System.TimeoutException">
		/// The state is not reached before the timeout occurs.
		/// </exception>
		protected void WaitForState(IpcConnectionState state)
		{
			// Default timeout
			WaitForState(state, _DefaultWaitForStateTimeout);
		}

		/// <summary>
		/// Gets an "invalid operation" <see cref="Exception"/> when the provided state is unacceptable for the attempted operation.
		/// </summary>
		/// <param name="state">The invalid state.</param>
		/// <returns>An exception that describes the error using a message containing the state.</returns>
		protected static Exception GetInvalidStateError(IpcConnectionState state)
		{
			// Returned rather than thrown so callers can write "throw GetInvalidStateError(state)"
			// inside a switch.
			return new InvalidOperationException(String.Format("Cannot perform operation while in '{0}' state.", state));
		}
	}
}
