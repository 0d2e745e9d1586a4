using System.Net.Ipc.Channels;
using System.Net.Ipc.Messages;
using System;

namespace System.Net.Ipc.Messengers
{
	/// <summary>
	/// Represents a base implementation of the <see cref="IIpcMessenger"/> interface.
	/// </summary>
	public abstract class IpcMessengerBase : IpcConnectionStateNotifyingBase, IIpcMessenger
	{
		/// <summary>
		/// The default amount of time in which the
		/// <see cref="WaitForState(IpcListenState,TimeSpan)"/> method should
		/// wait for a state before throwing a <see cref="TimeoutException"/>. This field is read-only.
		/// </summary>
		private static readonly TimeSpan _DefaultWaitForStateTimeout = TimeSpan.FromSeconds(10);

		/// <summary>
		/// Starts at the enum's zero value until a subclass changes it.
		/// </summary>
		private IpcListenState _ListenState;


		/// <summary>
		/// Raised when the value of the <see cref="ListenState"/> property has changed.
		/// </summary>
		/// <param name="e">Information about the event.</param>
		protected virtual void OnListenStateChanged(IpcListenStateEventArgs e)
		{
			var handler = ListenStateChanged;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Occurs when the <see cref="ListenState"/> property
		/// of the <see cref="IIpcListenStateNotifying"/> instance has changed.
		/// </summary>
		public event EventHandler<IpcListenStateEventArgs> ListenStateChanged;

		/// <summary>
		/// Gets the current listen state of the <see cref="IIpcListenStateNotifying"/> object.
		/// </summary>
		public IpcListenState ListenState
		{
			get { return _ListenState; }
			protected set
			{
				// Unchanged values raise no event.
				if (_ListenState == value)
					return;

				_ListenState = value;

				// Bubble-up event
				OnListenStateChanged(new IpcListenStateEventArgs(value));
			}
		}

		#region Listening Methods
		/// <summary>
		/// Performs the implementation-specific behavior to start listening for clients.
		/// </summary> 
		protected abstract void StartListening();

		/// <summary>
		/// Ensures that the object is currently listening. Throws an exception if the operation
		/// cannot be performed.
		/// </summary>
		/// <param name="ignoreStates">Optional. If specified, method will not wait
		/// for connection to be established if the <see cref="ListenState"/> property
		/// matches one of the specified states; instead it will immediately return.</param>
		/// <exception cref="InvalidOperationException">
		/// The object is not in a state it can wait for an transition to complete, such
		/// as in the None state instead of having the ability to await it listening automatically via the
		/// <see cref="IpcListenState.Starting"/> state.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// An unknown enumeration value is in the <see cref="ListenState"/> property.
		/// </exception>
		protected void EnsureListening(params IpcListenState[] ignoreStates)
		{
			// Do not wait for the specified states
			var state = ListenState;
			// A state listed in ignoreStates returns immediately; a null array ignores nothing.
			if (ignoreStates != null && Array.IndexOf(ignoreStates, state) != -1) return;

			// Throw exception if necessary
			switch (state)
			{
				// None and Stopping will not reach Listening by themselves, so they throw rather
				// than wait.
				case IpcListenState.None:
				case IpcListenState.Stopping:
					throw GetInvalidStateError(state);
				case IpcListenState.Starting:
					// Wait for connection to be established
					WaitForState(IpcListenState.Listening, TimeSpan.FromSeconds(10));
					break;
				case IpcListenState.Listening:
					// No need to do anything, already opened
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}
		/// <summary>
		/// Performs the implementation-specific behavior to stop listening for clients.
		/// </summary>
		protected abstract void StopListening();
		/// <summary>
		/// Ensures that the object is not currently listening. Throws an exception if the operation
		/// cannot be performed.
		/// </summary>
		/// <param name="ignoreStates">Optional. If specified, method will not wait
		/// for disconnection to be established if the <see cref="ListenState"/> property
		/// matches one of the specified states; instead it will immediately return.</param>
		/// <exception cref="InvalidOperationException">
		/// The object is not in a state it can wait for an transition to complete, such
		/// as in the Listening state instead of having the ability to await it closing automatically via the
		/// <see cref="IpcListenState.Stopping"/> state.
		/// </exception>
		/// <exception cref="ArgumentOutOfRangeException">
		/// An unknown enumeration value is in the <see cref="ListenState"/> property.
		/// </exception>
		protected void EnsureNotListening(params IpcListenState[] ignoreStates)
		{
			// Do not wait for the specified states
			var state = ListenState;
			if (ignoreStates != null && Array.IndexOf(ignoreStates, state) != -1) return;

			// Throw exception if necessary
			switch (state)
			{
				case IpcListenState.None:
					// No need to do anything, already closed
					break;
				// Stopping is awaited up to 10 seconds for None; Starting and Listening throw.
				case IpcListenState.Stopping:
					// Wait for disconnection to be established
					WaitForState(IpcListenState.None, TimeSpan.FromSeconds(10));
					break;
				case IpcListenState.Starting:
				case IpcListenState.Listening:
					throw GetInvalidStateError(state);
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Blocks (does not return) until the <see cref="ListenState"/>
		/// is equal to the specified value or the <paramref name="timeout"/> is exceeded.
		/// </summary>
		/// <param name="state">The <see cref="IpcListenState"/> to wait for completion.</param>
		/// <param name="timeout">Time to wait.</param>
		/// <exception cref="TimeoutException">
		/// The state is not reached before the timeout occurs.
		/// </exception>
		protected void WaitForState(IpcListenState state, TimeSpan timeout)
		{
			// Compute end time
			DateTime endTime = DateTime.UtcNow.Add(timeout);

			// Block (do not return) until the correct state is found
			// or time runs out.
			while (ListenState != state && DateTime.UtcNow < endTime)
			{
				// Sleep the current thread
				System.Threading.Thread.Sleep(100);
			}

			// Verify in correct state
			if (ListenState != state)
			{
				throw new TimeoutException(string.Format("Timeout waiting for '{0}'", state));
			}
		}

		/// <summary>
		/// Blocks (does not return) until the <see cref="ListenState"/>
		/// is equal to the specified value or 10 seconds has elapsed.
		/// </summary>
		/// <param name="state">The <see cref="IpcListenState"/> to wait for completion.</param>
		/// <exception cref="TimeoutException">
		/// The state is not reached before the timeout occurs.
		/// </exception>
		protected void WaitForState(IpcListenState state)
		{
			// Default timeout
			WaitForState(state, _DefaultWaitForStateTimeout);
		}

		/// <summary>
		/// Call this method to stop listening if the listener is currently listening.
		/// </summary>
		protected void IfListeningStop()
		{
			// Stop listening if needed
			switch (ListenState)
			{
				case IpcListenState.None:
					// No need to do anything, already not listening
					break;
				case IpcListenState.Stopping:
					// If we're currently waiting for the messenger to fully stop
					// then wait for it to stop.
					WaitForState(IpcListenState.None);
					break;
				// Starting must reach Listening before StopListening is called, then the call
				// waits for None; each wait uses the 10 second default, so this can block up to 20
				// seconds.
				case IpcListenState.Starting:
					// Wait for the listener to fully start before calling StopListening
					WaitForState(IpcListenState.Listening);
					StopListening();
					WaitForState(IpcListenState.None);
					break;
				case IpcListenState.Listening:
					// Stop listening now that we're not waiting for the messenger to start
					StopListening();
					WaitForState(IpcListenState.None);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Gets an "invalid operation" <see cref="Exception"/> when the provided state is unacceptable for the attempted operation.
		/// </summary>
		/// <param name="state">The invalid state.</param>
		/// <returns>An exception that describes the error using a message containing the state.</returns>
		protected static Exception GetInvalidStateError(IpcListenState state)
		{
			return new InvalidOperationException(string.Format("Cannot perform operation while in '{0}' state.", state));
		}
		#endregion

		#region Messaging Methods
		/// <summary>
		/// Performs the implementation-specific behavior to send a message.
		/// </summary>
		/// <param name="message">The message to send.</param>
		protected abstract void SendMessage(IIpcMessage message);

		/// <summary>
		/// Occurs when a <see cref="IIpcMessage"/> is received.
		/// </summary>
		public event EventHandler<IpcMessageEventArgs> MessageReceived;

		/// <summary>
		/// Gets the UTC <see cref="DateTime"/> of the last message received.
		/// </summary>
		public DateTime LastReceivedMessageTime { get; protected set; }

		/// <summary>
		/// Gets the UTC <see cref="DateTime"/> of the last message sent.
		/// </summary>
		public DateTime LastSentMessageTime { get; protected set; }

		/// <summary>
		/// Raised when a message is received.
		/// </summary>
		/// <param name="e">The <see cref="IpcMessageEventArgs"/> instance containing the event data.</param>
		protected virtual void OnMessageReceived(IpcMessageEventArgs e)
		{
			// Update last received message time
			LastReceivedMessageTime = DateTime.UtcNow;

			// Bubble-up event
			var handler = MessageReceived;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Sends only when Open, or after waiting out Connecting; the sent time is set only if
		/// SendMessage returns without throwing.
		/// </summary>
		void IIpcMessenger.SendMessage(IIpcMessage message)
		{
			// Ensure we're in the right state
			EnsureConnected();

			// Delegate call
			SendMessage(message);

			// Update last sent message time
			LastSentMessageTime = DateTime.UtcNow;
		}

		/// <summary>
		/// Requires a live connection and a fully stopped listener; a Stopping listener is awaited
		/// up to 10 seconds first.
		/// </summary>
		void IIpcListenStateNotifying.StartListening()
		{
			// Ensure we're in the right state
			EnsureConnected();
			EnsureNotListening();

			// Delegate call
			StartListening();
		}
		/// <summary>
		/// Requires a connection and an active listener; a Starting listener is awaited up to 10
		/// seconds for Listening first.
		/// </summary>
		void IIpcListenStateNotifying.StopListening()
		{
			// Ensure we're in the right state
			EnsureConnected();
			EnsureListening();

			// Delegate call
			StopListening();
		}
		#endregion

		#region Dispose Methods
		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		public void Dispose()
		{
			// Cleanup
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Clean-up.
		/// </summary>
		~IpcMessengerBase()
		{
			// Cleanup
			Dispose(false);
		}
		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing">
		/// <see langword="true"/> to release both managed and unmanaged resources;
		/// <see langword="false"/> to release only unmanaged resources.
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
			// Stop listening if currently listening
			if (disposing && ListenState == IpcListenState.Listening)
			{
				StopListening();
			}
		}
		#endregion
	}
}
