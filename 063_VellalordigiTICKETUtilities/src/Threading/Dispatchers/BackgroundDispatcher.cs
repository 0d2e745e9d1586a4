/*
 * Runs work on thread-pool threads. For functions, the caller blocks on a manual-reset wait handle
 * until the pool thread records a result or an exception, and any exception is rethrown on the
 * caller's thread. Actions are queued without a wait handle, so the caller returns at once and
 * failures go to ExceptionHandler.Handle.
 */
using System;
using System.Threading;

using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Threading.Dispatchers
{
	internal class BackgroundDispatcher : Dispatcher
	{
		/// <summary>
		/// Always true, because the work never runs on the calling thread.
		/// </summary>
		public override bool InvokeRequired
		{
			get { return true; }
		}

		protected override TOut Invoke<TOut>(Func<TOut> function)
		{
			TOut retVal = default(TOut);
			Exception error = null;
			using (EventWaitHandle waitHandle = new EventWaitHandleProvider().GetItem("InvokeThen", EventResetMode.ManualReset, false))
			{
				InvokeThen(
					function,
					waitHandle,
					result => retVal = result,
					(err) => error = err);
				// Blocks until the pool thread sets the handle, which happens after success or
				// failure, so retVal and error are assigned before they are read here.
				waitHandle.WaitOne();
			}
			if (error != null)
			{
				// Rethrowing the caught object this way restarts its stack trace at this point.
				throw error;
			}
			return retVal;
		}

		/// <summary>
		/// Does not wait for the action to run, and errors go to ExceptionHandler.Handle instead of
		/// the caller.
		/// </summary>
		/// <summary>
		/// Runs the function on a pool thread and waits for its result (BackgroundThread's static entry).
		/// </summary>
		internal static TOut InvokeBackground<TOut>(Func<TOut> function)
		{
			return new BackgroundDispatcher().Invoke(function);
		}

		internal static void InvokeBackground(Action action)
		{
			new BackgroundDispatcher().Invoke(action);
		}

		protected override void Invoke(Action action)
		{
			InvokeThen(action, null, () => { }, ExceptionHandler.Handle);
		}

		private static void InvokeThen<TOut>(Func<TOut> function, EventWaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
		{
			ThreadPool.QueueUserWorkItem(
				state => InvokeThenThread(function, waitHandle, onSuccess, onFailure));
		}

		private static void InvokeThenThread<TOut>(Func<TOut> function, EventWaitHandle waitHandle, Action<TOut> onSuccess, Action<Exception> onFailure)
		{
			try
			{
				TOut retVal = function.Invoke();
				onSuccess(retVal);
			}
			catch (Exception error)
			{
				onFailure(error);
			}
			// The handle is null for fire-and-forget actions; it is set after the callbacks run,
			// so the waiting caller sees their assignments.
			if (waitHandle != null)
			{
				waitHandle.Set();
			}
		}

		private static void InvokeThen(Action action, EventWaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure)
		{
			ThreadPool.QueueUserWorkItem(
				state => InvokeThenThread(action, waitHandle, onSuccess, onFailure));
		}

		private static void InvokeThenThread(Action action, EventWaitHandle waitHandle, Action onSuccess, Action<Exception> onFailure)
		{
			try
			{
				action();
				onSuccess();
			}
			catch (Exception error)
			{
				onFailure(error);
			}
			if (waitHandle != null)
			{
				waitHandle.Set();
			}
		}
	}
}
