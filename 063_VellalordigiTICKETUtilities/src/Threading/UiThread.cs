/*
 * Invoke runs the delegate inline when no UI context is known or the caller is already on the UI
 * thread. Otherwise it posts it with Send, which blocks until the UI thread has run it. Exceptions
 * come back as the delegate's own exception, rethrown with ExceptionDispatchInfo so their original
 * stack is kept. The typed overloads pack their arguments into an object array, and the
 * out-parameter forms read the out values back from that array, where DynamicInvoke writes them.
 */
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Utilities.Threading
{
	public delegate TOut InvokeVal2Out2Delegate<in TIn1, in TIn2, TRef1, TRef2, out TOut>(TIn1 value1, TIn2 value2, out TRef1 refValue1, out TRef2 refValue2);

	/// <summary>
	/// The application's UI thread: its synchronization context is taken the first time it is asked
	/// for on a thread running a WinForms message loop (or set explicitly), and Invoke runs a
	/// delegate there, waiting for it. Without a UI thread the delegate runs directly.
	/// </summary>
	public static class UiThread
	{
		private static SynchronizationContext _SynchronizationContext;
		private static int _ThreadId;

		public static SynchronizationContext SynchronizationContext
		{
			get
			{
				// The context is captured only when this is read on a thread whose current context
				// is a WinForms one. A read from any other thread returns null and leaves the
				// capture for a later read.
				if (_SynchronizationContext == null && SynchronizationContext.Current is WindowsFormsSynchronizationContext)
					SynchronizationContext = SynchronizationContext.Current;
				return _SynchronizationContext;
			}
			set
			{
				_SynchronizationContext = value;
				// The calling thread's id is taken as the UI thread, so a context must be set from
				// the UI thread itself.
				_ThreadId = value == null ? 0 : Thread.CurrentThread.ManagedThreadId;
			}
		}

		public static bool InvokeRequired
		{
			// Reading SynchronizationContext here can capture the context as a side effect.
			get { return SynchronizationContext != null && Thread.CurrentThread.ManagedThreadId != _ThreadId; }
		}

		public static object Invoke(Delegate method, object[] args)
		{
			if (!InvokeRequired)
				return Unwrap(() => method.DynamicInvoke(args));
			object result = null;
			Exception error = null;
			SynchronizationContext.Send(_ =>
			{
				try { result = Unwrap(() => method.DynamicInvoke(args)); }
				catch (Exception e) { error = e; }
			}, null);
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw(); // the UI thread's stack stays in the log
			return result;
		}

		public static void Invoke(Action method)
		{
			Invoke((Delegate)method, new object[0]);
		}

		public static void Invoke<T>(Action<T> method, T value)
		{
			Invoke((Delegate)method, new object[] { value });
		}

		public static void Invoke<T1, T2>(Action<T1, T2> method, T1 value1, T2 value2)
		{
			Invoke((Delegate)method, new object[] { value1, value2 });
		}

		public static TResult Invoke<TResult>(Func<TResult> method)
		{
			return (TResult)Invoke((Delegate)method, new object[0]);
		}

		public static TResult Invoke<T, TResult>(Func<T, TResult> method, T value)
		{
			return (TResult)Invoke((Delegate)method, new object[] { value });
		}

		public static TOut Invoke<TIn1, TRef1, TOut>(InvokeVal1Out1Delegate<TIn1, TRef1, TOut> method, TIn1 value1, out TRef1 refValue)
		{
			var args = new object[] { value1, null };
			var result = (TOut)Invoke((Delegate)method, args);
			// DynamicInvoke writes the out value into the args array slot, which is read after the
			// call.
			refValue = (TRef1)args[1];
			return result;
		}

		public static TOut Invoke<TIn1, TIn2, TRef1, TRef2, TOut>(InvokeVal2Out2Delegate<TIn1, TIn2, TRef1, TRef2, TOut> method, TIn1 value1, TIn2 value2, out TRef1 refValue1, out TRef2 refValue2)
		{
			var args = new object[] { value1, value2, null, null };
			var result = (TOut)Invoke((Delegate)method, args);
			refValue1 = (TRef1)args[2];
			refValue2 = (TRef2)args[3];
			return result;
		}

		private static object Unwrap(Func<object> call)
		{
			try
			{
				return call();
			}
			catch (TargetInvocationException e)
			{
				// The delegate's own exception is rethrown with its stack, so callers never see
				// the TargetInvocationException wrapper.
				ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
				throw;
			}
		}
	}
}
