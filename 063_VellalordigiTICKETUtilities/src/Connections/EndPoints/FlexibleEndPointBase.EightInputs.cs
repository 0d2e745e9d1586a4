/*
 * Sends eight values through one abstract callback-based SendThen and builds three calling styles
 * on it: fire-and-forget with a SendCompleted event, a blocking Send that rethrows the failure,
 * and a variant that signals a wait handle after the callback runs. Every path supplies or checks
 * non-null success and failure callbacks before reaching the implementation.
 */
using System;
using System.Threading;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
	public abstract class FlexibleEndPointBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8> : IFlexibleEndPoint<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TIn7, TIn8>
	{
		public event EventHandler<ExceptionEventArgs> SendCompleted;

		protected abstract void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8, Action onSuccess, Action<Exception> onFailure);

		public void SendAsync(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8)
		{
			// Passes no wait handle. Success raises SendCompleted with a null error and failure
			// raises it with the exception, so subscribers tell the two outcomes apart by the
			// error.
			SendThen(value1, value2, value3, value4, value5, value6, value7, value8, null, () => OnSendCompleted(null), OnSendCompleted);
		}

		public virtual Boolean IsOpen { get; private set; }

		public virtual void Close() { IsOpen = false; }

		public virtual void Open() { IsOpen = true; }

		public void Send(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8)
		{
			Exception error = null;

			using (var waiter = new EventWaitHandleProvider().GetItem("SendThen", EventResetMode.ManualReset, false))
			{
				// The failure callback only records the exception, and it is thrown after the wait
				// so that it surfaces on the calling thread. The call blocks until the
				// implementation invokes one of the callbacks.
				SendThen(value1, value2, value3, value4, value5, value6, value7, value8, waiter, () => { }, (err) => error = err);

				waiter.WaitOne();
			}

			if (error != null)
			{
				throw error;
			}
		}

		public void SendThen(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, TIn7 value7, TIn8 value8, WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure)
		{
			if (onSuccess == null)
			{
				throw new ArgumentNullException("onSuccess");
			}
			if (onFailure == null)
			{
				throw new ArgumentNullException("onFailure");
			}

			var successCallback = onSuccess;
			var failureCallback = onFailure;

			if (waitHandle != null)
			{
				// Wrap the original callbacks so that the wait handle is set once they have run
				var onSuccessWrapper = new Action(() =>
				{
					onSuccess();
					// Set runs after the original callback, so a waiter sees anything the callback
					// wrote, such as the error that Send reads.
					waitHandle.Set();
				});
				var onFailureWrapper = new Action<Exception>((x) =>
				{
					onFailure(x);
					waitHandle.Set();
				});

				successCallback = onSuccessWrapper;
				failureCallback = onFailureWrapper;
			}

			SendThen(value1, value2, value3, value4, value5, value6, value7, value8, successCallback, failureCallback);
		}

		public virtual void OnSendCompleted(Exception error)
		{
			var handler = SendCompleted;

			if (handler != null)
			{
				handler(this, new ExceptionEventArgs(error));
			}
		}
		
	}
	
}
