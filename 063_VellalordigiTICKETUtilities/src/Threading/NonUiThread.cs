/*
 * Static entry point that forwards every call to one shared NonUiDispatcher, held for the life of
 * the process, so callers can run delegates through it without holding a dispatcher of their own.
 * Plain Action and Func overloads pass straight through, some with wait and timeout spans. The ref
 * and out overloads cannot hand a by-reference argument to the dispatcher, so they pack the
 * arguments into an object array, invoke the delegate with it, then copy the ref or out slot back
 * and cast the returned object to the result type.
 */
using System;
using Vellalor.digiTICKET.Utilities.Threading.Dispatchers;

namespace Vellalor.digiTICKET.Utilities.Threading
{
	public static class NonUiThread
	{
		private static IDispatcher _Dispatcher = new NonUiDispatcher();

		public static bool InvokeRequired => _Dispatcher.InvokeRequired;

		public static void Invoke(Action action)
		{
			_Dispatcher.Invoke(action);
		}

		public static object Invoke(Delegate action, params object[] args)
		{
			return _Dispatcher.Invoke(action, args);
		}

		public static TOut1 Invoke<TRef1, TOut1>(InvokeRef1Delegate<TRef1, TOut1> method, ref TRef1 refValue)
		{
			// After the call, refValue takes whatever args[0] then holds, so the caller sees any
			// value written back into that array slot.
			var args = new object[1] { refValue };
			var result = (TOut1)_Dispatcher.Invoke(method, args);
			refValue = (TRef1)args[0];
			return result;
		}

		public static TOut1 Invoke<TRef1, TOut1>(InvokeOut1Delegate<TRef1, TOut1> method, out TRef1 refValue)
		{
			// The out slot starts as null; if it is still null after the call and TRef1 is a value
			// type, the cast back throws.
			object[] args = new object[1];
			var result = (TOut1)_Dispatcher.Invoke(method, args);
			refValue = (TRef1)args[0];
			return result;
		}

		public static TOut1 Invoke<TIn1, TRef1, TOut1>(InvokeVal1Ref1Delegate<TIn1, TRef1, TOut1> method, TIn1 value1, ref TRef1 refValue)
		{
			var args = new object[2] { value1, refValue };
			var result = (TOut1)_Dispatcher.Invoke(method, args);
			refValue = (TRef1)args[1];
			return result;
		}

		public static TOut1 Invoke<TIn1, TRef1, TOut1>(InvokeVal1Out1Delegate<TIn1, TRef1, TOut1> method, TIn1 value1, out TRef1 refValue)
		{
			object[] args = new object[2] { value1, null };
			var result = (TOut1)_Dispatcher.Invoke(method, args);
			refValue = (TRef1)args[1];
			return result;
		}

		public static TOut1 Invoke<TIn1, TIn2, TRef1, TOut1>(InvokeVal2Ref1Delegate<TIn1, TIn2, TRef1, TOut1> method, TIn1 value1, TIn2 value2, ref TRef1 refValue)
		{
			var args = new object[3] { value1, value2, refValue };
			var result = (TOut1)_Dispatcher.Invoke(method, args);
			refValue = (TRef1)args[2];
			return result;
		}

		public static TOut1 Invoke<TIn1, TIn2, TRef1, TOut1>(InvokeVal2Out1Delegate<TIn1, TIn2, TRef1, TOut1> method, TIn1 value1, TIn2 value2, out TRef1 refValue)
		{
			object[] args = new object[3] { value1, value2, null };
			var result = (TOut1)_Dispatcher.Invoke(method, args);
			refValue = (TRef1)args[2];
			return result;
		}

		public static void Invoke(Action action, TimeSpan wait, TimeSpan timeout)
		{
			_Dispatcher.Invoke(action, wait, timeout);
		}

		public static void Invoke<T>(Action<T> action, T value)
		{
			_Dispatcher.Invoke(action, value);
		}

		public static void Invoke<T1, T2>(Action<T1, T2> action, T1 value1, T2 value2)
		{
			// Both values are packed into one array for the dispatcher's delegate-and-arguments
			// invoke.
			_Dispatcher.Invoke(action, new object[] { value1, value2 });
		}

		public static void Invoke<T>(Action<T> action, T value, TimeSpan wait, TimeSpan timeout)
		{
			_Dispatcher.Invoke(action, value, wait, timeout);
		}

		public static TOut Invoke<TOut>(Func<TOut> function)
		{
			return _Dispatcher.Invoke(function);
		}

		public static TOut Invoke<TIn, TOut>(Func<TIn, TOut> function, TIn value)
		{
			return _Dispatcher.Invoke(function, value);
		}
	}
}
