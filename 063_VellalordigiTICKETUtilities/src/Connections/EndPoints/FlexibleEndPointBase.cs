/*
 * Base for endpoints that deliver a pair of values through an abstract callback-based SendThen.
 * SendAsync raises SendCompleted with null on success or with the reported exception on failure.
 * Send blocks on a manual-reset wait handle until a callback has set it, then rethrows any
 * reported error. The public SendThen wraps the callbacks so that they signal an optional wait
 * handle after they run. Open and Close only toggle IsOpen, and none of the send methods here read
 * it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Utilities.Connections.EndPoints
{
	public abstract class FlexibleEndPointBase<TIn1, TIn2> : IFlexibleEndPoint<TIn1, TIn2>
	{
		public event EventHandler<ExceptionEventArgs> SendCompleted;

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"),
		 SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		public void SendAsync(TIn1 value1, TIn2 value2)
		{ SendThen(value1, value2, null, () => OnSendCompleted(null), OnSendCompleted); }

		protected abstract void SendThen(TIn1 value1, TIn2 value2, Action onSuccess, Action<Exception> onFailure);

		public virtual bool IsOpen { get; private set; }

		public virtual void Close() { IsOpen = false; }

		public void Open() { IsOpen = true; }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"),
		 SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0"),
		 SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		public void Send(TIn1 value1, TIn2 value2)
		{
			Exception error = null;
			using (var waitHandle = new EventWaitHandleProvider().GetItem(
				"SendThen", EventResetMode.ManualReset, false))
			{
				// The wrapped callbacks store the error before they set the handle, so WaitOne
				// returns only after a callback has run. A derived SendThen must invoke one of its
				// callbacks, or this wait never returns.
				SendThen(value1, value2, waitHandle, () => { }, err => error = err);
				waitHandle.WaitOne();
			}
			// A reported failure is rethrown on the calling thread once the handle has been
			// disposed.
			if (error != null)
			{ throw error; }
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3"),
		 SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4")]
		public void SendThen(TIn1 value1, TIn2 value2,
			WaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure)
		{

			if (onSuccess == null)
			{ throw new ArgumentNullException("onSuccess"); }

			if (onFailure == null)
			{ throw new ArgumentNullException("onFailure"); }

			Action sOnSuccess;
			Action<Exception> sOnFailure;
			if (waitHandle != null)
			{
				// The callback runs before Set, so a released waiter already sees its effects,
				// such as the error that Send captures.
				sOnSuccess = () =>
				{
					onSuccess();
					waitHandle.Set();
				};
				sOnFailure = x =>
				{
					onFailure(x);
					waitHandle.Set();
				};
			}
			else
			{
				sOnSuccess = onSuccess;
				sOnFailure = onFailure;
			}
			SendThen(value1, value2, sOnSuccess, sOnFailure);
		}

		public virtual void OnSendCompleted(Exception error)
		{
			// Copying the delegate first means a handler removed on another thread between the
			// check and the call cannot cause a null invocation.
			var sendCompleted = SendCompleted;
			if (sendCompleted != null)
			{
				sendCompleted(this, new ExceptionEventArgs(error));
			}
		}
	}
}
