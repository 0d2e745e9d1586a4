using System;

namespace Vellalor.digiTICKET.Utilities.Threading
{
	/// <summary>
	/// Wraps another Begin/End pair: the inner operation is begun at once, and when it completes
	/// its End method is called and the outcome kept, so the caller ends this one instead.
	/// </summary>
	public class WrappedAsyncResult : AsyncResult
	{
		private WrappedAsyncResult(AsyncCallback callback, object state) : base(null, callback, state)
		{
		}

		public static IAsyncResult WrapBegin<TIn, TResult>(Func<TIn, AsyncCallback, object, IAsyncResult> begin, TIn value, AsyncCallback callback, object state, EndAsyncResultWithError<TResult> end)
		{
			var result = new WrappedAsyncResult(callback, state);
			Begin(result, cb => begin(value, cb, null), end);
			return result;
		}

		public static IAsyncResult WrapBegin<TIn1, TIn2, TResult>(Func<TIn1, TIn2, AsyncCallback, object, IAsyncResult> begin, TIn1 value1, TIn2 value2, AsyncCallback callback, object state, EndAsyncResultWithError<TResult> end)
		{
			var result = new WrappedAsyncResult(callback, state);
			Begin(result, cb => begin(value1, value2, cb, null), end);
			return result;
		}

		private static void Begin<TResult>(WrappedAsyncResult result, Func<AsyncCallback, IAsyncResult> begin, EndAsyncResultWithError<TResult> end)
		{
			try
			{
				begin(ar =>
				{
					Exception error = null;
					TResult value = default(TResult);
					try
					{
						value = end(ar, out error);
					}
					catch (Exception e)
					{
						error = e;
					}
					result.Error = error;
					result.Complete(!ar.CompletedSynchronously, value);
				});
			}
			catch (Exception e)
			{
				result.Error = e;
				result.Complete(false);
			}
		}
	}
}
