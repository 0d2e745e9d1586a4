/*
 * Complete records the outcome once under a lock, sets the wait handle if one has been asked for,
 * and then calls the caller's callback. The static Begin overloads turn the delegate or try-get
 * delegate into a thread-pool run through Run. End finds the AsyncResult behind the IAsyncResult,
 * blocks in WaitForCompletion, and turns Result and Error into the return value or an exception.
 * Whoever completes the operation must set Error before calling Complete, because End reads Error
 * as soon as the wait ends.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Threading
{
	/// <summary>
	/// IAsyncResult base for the Begin/End pairs: subclasses set Error or pass a result to Complete;
	/// the static Begin forms run a delegate on the thread pool and End waits and hands back its result.
	/// </summary>
	public class AsyncResult : IAsyncResult, IDisposable
	{
		private readonly AsyncCallback _AsyncCallback;
		private readonly object _SyncRoot = new object();
		private ManualResetEvent _WaitHandle;
		/// <summary>
		/// Volatile because IsCompleted and WaitForCompletion read it without taking the lock.
		/// </summary>
		private volatile bool _IsCompleted;
		private IDictionary<string, object> _ObjectBuffer;

		public AsyncResult(object asyncObject, AsyncCallback asyncCallback, object asyncState)
		{
			AsyncObject = asyncObject;
			_AsyncCallback = asyncCallback;
			AsyncState = asyncState;
		}

		public object AsyncObject { get; private set; }

		public object AsyncState { get; private set; }

		public bool CompletedSynchronously { get; private set; }

		public bool IsCompleted { get { return _IsCompleted; } }

		public Exception Error { get; set; }

		public object Result { get; protected set; }

		/// <summary>Values the steps of a multi-step operation hand on to each other.</summary>
		public IDictionary<string, object> ObjectBuffer
		{
			get
			{
				lock (_SyncRoot)
					return _ObjectBuffer ?? (_ObjectBuffer = new Dictionary<string, object>());
			}
		}

		public WaitHandle AsyncWaitHandle
		{
			get
			{
				lock (_SyncRoot)
				{
					if (_WaitHandle == null)
						_WaitHandle = new ManualResetEvent(_IsCompleted);
					return _WaitHandle;
				}
			}
		}

		public void Complete(bool isAsync, object result)
		{
			Result = result;
			Complete(isAsync);
		}

		public void Complete(bool isAsync)
		{
			lock (_SyncRoot)
			{
				// Only the first call completes the operation; later calls return without setting
				// the handle or running the callback again.
				if (_IsCompleted)
					return;
				CompletedSynchronously = !isAsync;
				_IsCompleted = true;
				if (_WaitHandle != null)
					_WaitHandle.Set();
			}
			// The callback runs after the lock is released and the handle is set, so a callback
			// that calls End finds the operation complete and does not block.
			if (_AsyncCallback != null)
				_AsyncCallback(this);
		}

		/// <summary>
		/// Blocks until completed, then releases what the operation held; returns the result.
		/// </summary>
		public object WaitForCompletion(out Exception error)
		{
			// When the operation is already complete, the wait handle is not created just to wait
			// on it.
			if (!_IsCompleted)
				AsyncWaitHandle.WaitOne();
			error = Error;
			// Cleanup runs on every wait, so it runs again on each further End for the same
			// result.
			Cleanup();
			return Result;
		}

		protected virtual void Cleanup()
		{
		}

		public void Close()
		{
			Dispose();
		}

		public void Dispose()
		{
			lock (_SyncRoot)
			{
				if (_WaitHandle != null)
					_WaitHandle.Close();
				// After Dispose, a later read of AsyncWaitHandle creates a new handle.
				_WaitHandle = null;
			}
		}

		private void Run(Delegate method, object[] args, bool busy)
		{
			ThreadPool.QueueUserWorkItem(_ =>
			{
				object result = null;
				try
				{
					// A null resource is allowed in using, so the busy handler, named after the
					// method, wraps the call only for the BeginBusy forms.
					using (busy ? BusyHandler.Default.CreateHandler(method.Method.Name) : null)
						result = method.DynamicInvoke(args);
				}
				catch (TargetInvocationException e)
				{
					// DynamicInvoke wraps what the delegate throws in a TargetInvocationException,
					// so the inner exception is kept as the error.
					Error = e.InnerException ?? e;
				}
				catch (Exception e)
				{
					Error = e;
				}
				// Error is set before Complete runs, and passing true makes CompletedSynchronously
				// false.
				Complete(true, result);
			});
		}

		public static IAsyncResult Begin(AsyncCallback callback, object state, Delegate method, params object[] args)
		{
			var result = new AsyncResult(method, callback, state);
			result.Run(method, args, false);
			return result;
		}

		public static IAsyncResult Begin<TKey, TValue>(AsyncCallback callback, object state, TryGetValueOrErrorDelegate<TKey, TValue> method, TKey key)
		{
			Func<TValue> invoke = () =>
			{
				Exception error;
				TValue value;
				// A false return with no error is not a failure: whatever value the delegate left
				// in value is returned.
				if (!method(key, out error, out value) && error != null)
					throw error;
				return value;
			};
			return Begin(callback, state, invoke);
		}

		public static IAsyncResult Begin<TKey1, TKey2, TValue>(AsyncCallback callback, object state, TryGetValueOrErrorDelegate<TKey1, TKey2, TValue> method, TKey1 key1, TKey2 key2)
		{
			Func<TValue> invoke = () =>
			{
				Exception error;
				TValue value;
				if (!method(key1, key2, out error, out value) && error != null)
					throw error;
				return value;
			};
			return Begin(callback, state, invoke);
		}

		public static IAsyncResult BeginBusy(AsyncCallback callback, object state, Delegate method, params object[] args)
		{
			var result = new AsyncResult(method, callback, state);
			result.Run(method, args, true);
			return result;
		}

		public static IAsyncResult BeginBusy<TResult>(AsyncCallback callback, object state, Func<TResult> method)
		{
			return BeginBusy(callback, state, (Delegate)method);
		}

		public static void End(IAsyncResult ar, out Exception error)
		{
			GetAsyncResult(ar).WaitForCompletion(out error);
		}

		public static T End<T>(IAsyncResult ar, out Exception error)
		{
			return End(ar, default(T), out error);
		}

		/// <summary>
		/// The result, or defaultValue when the operation failed (the cause in error) or gave none.
		/// </summary>
		public static T End<T>(IAsyncResult ar, T defaultValue, out Exception error)
		{
			var asyncResult = GetAsyncResult(ar);
			asyncResult.WaitForCompletion(out error);
			// A Result that is not exactly a T gives defaultValue. A boxed int 5 read as End<long>
			// gives defaultValue, because a boxed int is not a long, and a null Result also fails
			// the is test.
			return error == null && asyncResult.Result is T ? (T)asyncResult.Result : defaultValue;
		}

		/// <summary>
		/// As End&lt;T&gt;(ar, defaultValue, out error), but a failure is thrown.
		/// </summary>
		public static T End<T>(IAsyncResult ar, T defaultValue)
		{
			Exception error;
			var result = End(ar, defaultValue, out error);
			if (error != null)
				throw error;
			return result;
		}

		private static AsyncResult GetAsyncResult(IAsyncResult ar)
		{
			if (ar == null)
				throw new ArgumentNullException("ar");
			var result = ar as AsyncResult;
			// Only AsyncResult and its subclasses, such as WrappedAsyncResult, can be ended here.
			if (result == null)
				throw new ArgumentException("Unexpected IAsyncResult", "ar");
			return result;
		}
	}
}
