// Stand-in for WPF's generic WeakEventManager<TEventSource, TEventArgs> (WindowsBase.dll,
// .NET 4.5), which Mono's WindowsBase does not have. Only AddHandler/RemoveHandler, which the
// tree relay collections call: the source keeps a relay that holds the handler's target weakly.
using System.Collections.Generic;
using System.Reflection;

namespace System.Windows
{
	public static class WeakEventManager<TEventSource, TEventArgs> where TEventArgs : EventArgs
	{
		private static readonly List<Relay> _Relays = new List<Relay>();

		public static void AddHandler(TEventSource source, string eventName, EventHandler<TEventArgs> handler)
		{
			var relay = new Relay(source, eventName, handler);
			lock (_Relays)
				_Relays.Add(relay);
		}

		public static void RemoveHandler(TEventSource source, string eventName, EventHandler<TEventArgs> handler)
		{
			List<Relay> removed;
			lock (_Relays)
			{
				removed = _Relays.FindAll(x => x.Matches(source, eventName, handler));
				_Relays.RemoveAll(removed.Contains);
			}
			// Detached outside the loop: a detach may run handlers that add or remove relays.
			foreach (var relay in removed)
				relay.Detach();
		}

		private sealed class Relay
		{
			private readonly object _Source;
			private readonly EventInfo _Event;
			private readonly WeakReference _Target;
			private readonly MethodInfo _Method;
			private readonly Delegate _Handler;

			public Relay(object source, string eventName, EventHandler<TEventArgs> handler)
			{
				_Source = source;
				_Event = source.GetType().GetEvent(eventName);
				var inner = Unwrap(handler);
				_Target = new WeakReference(inner.Target);
				_Method = inner.Method;
				var invoke = GetType().GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Instance);
				_Handler = Delegate.CreateDelegate(_Event.EventHandlerType, this, invoke);
				_Event.AddEventHandler(source, _Handler);
			}

			public bool Matches(object source, string eventName, EventHandler<TEventArgs> handler)
			{
				var inner = Unwrap(handler);
				return ReferenceEquals(_Source, source) && _Event.Name == eventName && _Method == inner.Method && ReferenceEquals(_Target.Target, inner.Target);
			}

			// A handler rewrapped in another delegate type (new EventHandler<T>(handler)) stands for the handler it wraps.
			private static Delegate Unwrap(Delegate handler)
			{
				return handler.Target is Delegate inner && handler.Method.Name == "Invoke" ? inner : handler;
			}

			public void Detach()
			{
				_Event.RemoveEventHandler(_Source, _Handler);
			}

			private void OnEvent(object sender, TEventArgs e)
			{
				var target = _Target.Target;
				if (target == null && !_Method.IsStatic)
					Detach();
				else
					_Method.Invoke(target, new[] { sender, e });
			}
		}
	}
}
