using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
	/// <summary>
	/// An abstract base class for IFlexibleEndPoint implementations that use flow tokens.
	/// </summary>
	public abstract class FlexibleEndPointBase : IFlexibleEndPoint
	{
		#region IConnection Methods

		/// <summary>
		/// Indicates whether this connection is open and ready to send and receive messages.
		/// </summary>
		public virtual Boolean IsOpen { get; private set; }

		/// <summary>
		/// Closes this connection.
		/// </summary>
		public virtual void Close()
		{
			this.IsOpen = false;
		}

		/// <summary>
		/// Opens this connection.
		/// </summary>
		public virtual void Open()
		{
			this.IsOpen = true;
		}

		#endregion

		#region ISendingEndPoint Methods

		/// <summary>
		/// Sends the specified message synchronously, blocking the thread until the message receipt has been acknowledged.
		/// </summary>
		/// <param name="value">The message to send.</param>
		public void Send(Object value)
		{
			// Set from the failure callback, which may run on another thread; reading it after
			// WaitOne sees the value written before Set.
			Exception error = null;

			// A manual-reset handle that starts unsignaled, so WaitOne blocks until a callback
			// signals it, and a signal that comes before the wait is not lost.
			using (EventWaitHandle flowToken = AssociatedItemProviderExtends.GetItem<String, EventResetMode, Boolean, EventWaitHandle>(new EventWaitHandleProvider(), "SendThen", EventResetMode.ManualReset, false))
			{
				// If the derived SendThen never calls either callback, this thread blocks forever.
				// The error is captured rather than thrown inside the callback so it surfaces on
				// the caller's thread.
				SendThen(value, flowToken, () => { }, err => error = err);
				flowToken.WaitOne();
			}

			if (error != null)
				throw error;
		}

		/// <summary>
		/// Sends the specified message asynchronously, continuing immediately.
		/// </summary>
		/// <param name="value">The message to send.</param>
		public void SendAsync(Object value)
		{
			// Both outcomes are reported through SendCompleted; a null error means success.
			SendThen(value, null, () => this.OnSendCompleted(null), this.OnSendCompleted);
		}

		/// <summary>
		/// Sends the specified message, calling onSuccess or onFailure once the send has finished.
		/// </summary>
		/// <param name="value">The message to send.</param>
		/// <param name="onSuccess">A method that will be called when the other endpoint has successfully received and processed the message.</param>
		/// <param name="onFailure">A method that will be called if an error occurs receiving or processing the message.</param>
		protected abstract void SendThen(Object value, Action onSuccess, Action<Exception> onFailure);

		/// <summary>
		/// Sends the specified message asynchronously, signaling the wait handle, if one is given, once the onSuccess or onFailure
		/// method has finished being executed.
		/// </summary>
		/// <param name="value">The message to send.</param>
		/// <param name="waitHandle">A wait handle that is signaled after onSuccess or onFailure has been called; may be null.</param>
		/// <param name="onSuccess">A method that will be called when the other endpoint has successfully received and processed the message.</param>
		/// <param name="onFailure">A method that will be called if an error occurs receiving or processing the message.</param>
		public void SendThen(Object value, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure)
		{
			if (onSuccess == null)
				throw new ArgumentNullException("onSuccess");
			if (onFailure == null)
				throw new ArgumentNullException("onFailure");

			Action onMySuccess;
			Action<Exception> onMyFailure;

			if (waitHandle != null)
			{
				onMySuccess = () =>
				{
					// The handle is signaled only after the user callback returns, so a waiting
					// Send sees its effects, including the stored error. If the callback throws,
					// Set is skipped and the waiter never wakes.
					onSuccess();
					waitHandle.Set();
				};

				onMyFailure = x =>
				{
					onFailure(x);
					waitHandle.Set();
				};
			}
			else
			{
				// With no handle, the callbacks are passed through unwrapped.
				onMySuccess = onSuccess;
				onMyFailure = onFailure;
			}

			this.SendThen(value, onMySuccess, onMyFailure);
		}

		public event EventHandler<ExceptionEventArgs> SendCompleted;

		public virtual void OnSendCompleted(Exception error)
		{
			// A local copy keeps a handler removed on another thread from causing a null
			// invocation between the check and the call.
			EventHandler<ExceptionEventArgs> onSendCompleted = this.SendCompleted;

			if (onSendCompleted != null)
				onSendCompleted(this, new ExceptionEventArgs(error));
		}

		#endregion
	}

	/// <summary>
	/// An abstract base class for IFlexibleEndPoint{TIn} implementations that use flow tokens.
	/// </summary>
	public abstract class FlexibleEndPointBase<TIn> : IFlexibleEndPoint<TIn>
	{
		#region IConnection Methods

		/// <summary>
		/// Indicates whether this connection is open and ready to send and receive messages.
		/// </summary>
		public virtual Boolean IsOpen { get; private set; }

		/// <summary>
		/// Closes this connection.
		/// </summary>
		public virtual void Close()
		{
			this.IsOpen = false;
		}

		/// <summary>
		/// Opens this connection.
		/// </summary>
		public virtual void Open()
		{
			this.IsOpen = true;
		}

		#endregion

		#region ISendingEndPoint<TIn> Methods

		/// <summary>
		/// Sends the specified message synchronously, blocking the thread until the message receipt has been acknowledged.
		/// </summary>
		/// <param name="value">The message to send.</param>
		public void Send(TIn value)
		{
			// Same flow as the non-generic Send: the error is captured from the callback and
			// rethrown here after the handle is signaled.
			Exception error = null;

			using (EventWaitHandle flowToken = AssociatedItemProviderExtends.GetItem<String, EventResetMode, Boolean, EventWaitHandle>(new EventWaitHandleProvider(), "SendThen", EventResetMode.ManualReset, false))
			{
				// Blocks until the derived SendThen invokes a callback; one that never calls back
				// hangs this thread.
				SendThen(value, flowToken, () => { }, err => error = err);
				flowToken.WaitOne();
			}

			if (error != null)
				throw error;
		}

		/// <summary>
		/// Sends the specified message asynchronously, continuing immediately.
		/// </summary>
		/// <param name="value">The message to send.</param>
		public void SendAsync(TIn value)
		{
			SendThen(value, null, () => this.OnSendCompleted(null), this.OnSendCompleted);
		}

		/// <summary>
		/// Sends the specified message, calling onSuccess or onFailure once the send has finished.
		/// </summary>
		/// <param name="value">The message to send.</param>
		/// <param name="onSuccess">A method that will be called when the other endpoint has successfully received and processed the message.</param>
		/// <param name="onFailure">A method that will be called if an error occurs receiving or processing the message.</param>
		protected abstract void SendThen(TIn value, Action onSuccess, Action<Exception> onFailure);

		/// <summary>
		/// Sends the specified message asynchronously, signaling the wait handle, if one is given, once the onSuccess or onFailure
		/// method has finished being executed.
		/// </summary>
		/// <param name="value">The message to send.</param>
		/// <param name="waitHandle">A wait handle that is signaled after onSuccess or onFailure has been called; may be null.</param>
		/// <param name="onSuccess">A method that will be called when the other endpoint has successfully received and processed the message.</param>
		/// <param name="onFailure">A method that will be called if an error occurs receiving or processing the message.</param>
		public void SendThen(TIn value, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure)
		{
			if (onSuccess == null)
				throw new ArgumentNullException("onSuccess");
			if (onFailure == null)
				throw new ArgumentNullException("onFailure");

			Action onMySuccess;
			Action<Exception> onMyFailure;

			if (waitHandle != null)
			{
				onMySuccess = () =>
				{
					// The user callback runs before Set; an exception here prevents the signal.
					onSuccess();
					waitHandle.Set();
				};

				onMyFailure = x =>
				{
					onFailure(x);
					waitHandle.Set();
				};
			}
			else
			{
				onMySuccess = onSuccess;
				onMyFailure = onFailure;
			}

			this.SendThen(value, onMySuccess, onMyFailure);
		}

		public event EventHandler<ExceptionEventArgs> SendCompleted;

		public virtual void OnSendCompleted(Exception error)
		{
			// A local copy guards against the handler list changing between the check and the
			// invoke.
			EventHandler<ExceptionEventArgs> onSendCompleted = this.SendCompleted;

			if (onSendCompleted != null)
				onSendCompleted(this, new ExceptionEventArgs(error));
		}

		#endregion
	}

	/// <summary>
	/// An abstract base class for IFlexibleEndPoint{TIn1, TIn2, TIn3} implementations that use flow tokens.
	/// </summary>
	public abstract class FlexibleEndPointBase<TIn1, TIn2, TIn3> : IFlexibleEndPoint<TIn1, TIn2, TIn3>
	{
		#region IConnection Methods

		/// <summary>
		/// Indicates whether this connection is open and ready to send and receive messages.
		/// </summary>
		public virtual Boolean IsOpen { get; private set; }

		/// <summary>
		/// Closes this connection.
		/// </summary>
		public virtual void Close()
		{
			this.IsOpen = false;
		}

		/// <summary>
		/// Opens this connection.
		/// </summary>
		public virtual void Open()
		{
			this.IsOpen = true;
		}

		#endregion

		#region ISendingEndPoint<TIn1, TIn2, TIn3> Methods

		/// <summary>
		/// Sends the specified message synchronously, blocking the thread until the message receipt has been acknowledged.
		/// </summary>
		/// <param name="value1">The first segment of the message to send.</param>
		/// <param name="value2">The second segment of the message to send.</param>
		/// <param name="value3">The third segment of the message to send.</param>
		public void Send(TIn1 value1, TIn2 value2, TIn3 value3)
		{
			Exception error = null;

			using (EventWaitHandle flowToken = AssociatedItemProviderExtends.GetItem<String, EventResetMode, Boolean, EventWaitHandle>(new EventWaitHandleProvider(), "SendThen", EventResetMode.ManualReset, false))
			{
				// Blocks until a callback runs, then rethrows any captured failure on the calling
				// thread.
				SendThen(value1, value2, value3, flowToken, () => { }, err => error = err);
				flowToken.WaitOne();
			}

			if (error != null)
				throw error;
		}

		/// <summary>
		/// Sends the specified message asynchronously, continuing immediately.
		/// </summary>
		/// <param name="value1">The first segment of the message to send.</param>
		/// <param name="value2">The second segment of the message to send.</param>
		/// <param name="value3">The third segment of the message to send.</param>
		public void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3)
		{
			SendThen(value1, value2, value3, null, () => this.OnSendCompleted(null), this.OnSendCompleted);
		}

		/// <summary>
		/// Sends the specified message, calling onSuccess or onFailure once the send has finished.
		/// </summary>
		/// <param name="value1">The first segment of the message to send.</param>
		/// <param name="value2">The second segment of the message to send.</param>
		/// <param name="value3">The third segment of the message to send.</param>
		/// <param name="onSuccess">A method that will be called when the other endpoint has successfully received and processed the message.</param>
		/// <param name="onFailure">A method that will be called if an error occurs receiving or processing the message.</param>
		protected abstract void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, Action onSuccess, Action<Exception> onFailure);

		/// <summary>
		/// Sends the specified message asynchronously, signaling the wait handle, if one is given, once the onSuccess or onFailure
		/// method has finished being executed.
		/// </summary>
		/// <param name="value1">The first segment of the message to send.</param>
		/// <param name="value2">The second segment of the message to send.</param>
		/// <param name="value3">The third segment of the message to send.</param>
		/// <param name="waitHandle">A wait handle that is signaled after onSuccess or onFailure has been called; may be null.</param>
		/// <param name="onSuccess">A method that will be called when the other endpoint has successfully received and processed the message.</param>
		/// <param name="onFailure">A method that will be called if an error occurs receiving or processing the message.</param>
		public void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure)
		{
			if (onSuccess == null)
				throw new ArgumentNullException("onSuccess");
			if (onFailure == null)
				throw new ArgumentNullException("onFailure");

			Action onMySuccess;
			Action<Exception> onMyFailure;

			if (waitHandle != null)
			{
				onMySuccess = () =>
				{
					// Set follows the callback, so the waiting thread observes the stored error;
					// if the callback throws, the waiter is never released.
					onSuccess();
					waitHandle.Set();
				};

				onMyFailure = x =>
				{
					onFailure(x);
					waitHandle.Set();
				};
			}
			else
			{
				onMySuccess = onSuccess;
				onMyFailure = onFailure;
			}

			this.SendThen(value1, value2, value3, onMySuccess, onMyFailure);
		}

		public event EventHandler<ExceptionEventArgs> SendCompleted;

		public virtual void OnSendCompleted(Exception error)
		{
			// A local copy guards against concurrent unsubscription between the check and the
			// invoke.
			EventHandler<ExceptionEventArgs> onSendCompleted = this.SendCompleted;

			if (onSendCompleted != null)
				onSendCompleted(this, new ExceptionEventArgs(error));
		}

		#endregion
	}
}
