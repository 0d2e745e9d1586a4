using System;
using System.Windows;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Extension methods that register and unregister event handlers with the WeakEventManager for
	/// the object a WeakValue&lt;T&gt; refers to.
	/// </summary>
	public static class WeakValueExtends
	{
		public static void AddEventHandler<T>(this WeakValue<T> source, string eventName, Delegate handler) where T : class
		{
			// Reads Value, so adding a handler after the target was collected throws
			// ObjectDisposedException.
			WeakEventManager.AddHandler(source.Value, eventName, handler);
		}

		public static void AddEventHandler<T, TEventHandler>(this WeakValue<T> source, string eventName, TEventHandler handler) where T : class where TEventHandler : class
		{
			WeakEventManager.AddHandler<T, TEventHandler>(source.Value, eventName, handler);
		}

		public static void RemoveEventHandler<T, TEventHandler>(this WeakValue<T> source, string eventName, TEventHandler handler) where T : class where TEventHandler : class
		{
			// Removal is skipped when the target is gone, so unregistering late does not throw.
			if (source.IsAlive)
			{
				WeakEventManager.RemoveHandler(source.Value, eventName, handler);
			}
		}

		public static void RemoveHandler<T>(this WeakValue<T> source, string eventName, Delegate handler) where T : class
		{
			if (source.IsAlive)
			{
				WeakEventManager.RemoveHandler<T, Delegate>(source.Value, eventName, handler);
			}
		}
	}
}
