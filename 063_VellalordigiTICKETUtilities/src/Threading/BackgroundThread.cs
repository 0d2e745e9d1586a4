/*
 * Static entry point whose members all forward to background dispatching. InvokeRequired and the
 * Invoke overloads go to one shared BackgroundDispatcher instance created with the class. Both
 * InvokeBackground methods call BackgroundDispatcher's static InvokeBackground instead and never
 * touch that instance. The function overloads return whatever the dispatcher returns.
 */
using System;
using Vellalor.digiTICKET.Utilities.Threading.Dispatchers;
namespace Vellalor.digiTICKET.Utilities.Threading
{
	public static class BackgroundThread
	{
		private static IDispatcher _Dispatcher = new BackgroundDispatcher();
		public static bool InvokeRequired
		{
			get { return _Dispatcher.InvokeRequired; }
		}

		internal static TOut InvokeBackground<TOut>(Func<TOut> function)
		{
			return BackgroundDispatcher.InvokeBackground<TOut>(function);
		}
		public static void InvokeBackground(Action action)
		{
			BackgroundDispatcher.InvokeBackground(action);
		}
		public static void Invoke(Action action)
		{
			_Dispatcher.Invoke(action);
		}
		/// <summary>
		/// The wait and timeout values are passed through unchanged, and the dispatcher decides
		/// what they mean.
		/// </summary>
		public static void Invoke(Action action, TimeSpan wait, TimeSpan timeout)
		{
			_Dispatcher.Invoke(action, wait, timeout);
		}
		public static void Invoke<T>(Action<T> action, T value)
		{
			_Dispatcher.Invoke<T>(action, value);
		}
		public static void Invoke<T>(Action<T> action, T value, TimeSpan wait, TimeSpan timeout)
		{
			_Dispatcher.Invoke<T>(action, value, wait, timeout);
		}
		public static TOut Invoke<TOut>(Func<TOut> function)
		{
			return _Dispatcher.Invoke<TOut>(function);
		}
		public static TOut Invoke<TIn, TOut>(Func<TIn, TOut> function, TIn value)
		{
			return _Dispatcher.Invoke<TIn, TOut>(function, value);
		}
	}
}
