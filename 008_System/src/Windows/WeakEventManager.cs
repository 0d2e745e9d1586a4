/*
 * Keeps a static list of WeakEventHandlerCollection objects, one per source object and event, so
 * handlers can be attached to events located by name through reflection. Each AddHandler overload
 * settles on a Type and a Delegate and ends in the Type-based AddHandler. That method finds or
 * creates the collection for the source and event and adds the handler. RemoveHandler takes the
 * same path but only removes from a collection that already exists. Every lookup scans the whole
 * list and drops entries that are no longer alive or whose source can no longer be retrieved.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace System.Windows
{
	public static class WeakEventManager
	{
		static readonly List<WeakEventHandlerCollection> _WeakEventHandlerCollections = new List<WeakEventHandlerCollection>();

		public static void AddHandler(object source, string eventName, Delegate handler)
		{
			if (source == null) throw new ArgumentNullException("source");

			// The runtime type is used, so events declared on the concrete class are found even
			// when the caller's static type does not declare them.
			AddHandler(source.GetType(), source, eventName, handler);
		}

		public static void AddHandler<TEventSource>(TEventSource source, string eventName, Delegate handler)
			where TEventSource : class
		{
			// The compile-time type is used instead, which selects an event declared on an
			// interface the caller names; a null source is passed through rather than rejected.
			AddHandler(typeof(TEventSource), source, eventName, handler);
		}

		public static void AddHandler<TEventSource, TEventHandler>(TEventSource source, string eventName, TEventHandler handler)
			where TEventSource : class
			where TEventHandler : class
		{
			if (handler == null) throw new ArgumentNullException("handler");

			// TEventHandler is constrained only to class, so the delegate check happens at run
			// time; passing a string, for example, yields ArgumentException.
			var handlerDelegate = handler as Delegate;
			if (handlerDelegate == null) throw new ArgumentException("Value must be a delegate", "handler");

			AddHandler(typeof(TEventSource), source, eventName, handlerDelegate);
		}

		public static void AddHandler(Type sourceType, object source, string eventName, Delegate handler)
		{
			if (sourceType == null) throw new ArgumentNullException("sourceType");
			if (eventName == null) throw new ArgumentNullException("eventName");
			if (handler == null) throw new ArgumentNullException("handler");

			// An unknown event name throws InvalidOperationException here, before any handler is
			// stored.
			var handlers = GetOrAddWeakEventHandlerCollection(sourceType, source, eventName);

			handlers.Add(handler);
		}

		/// <summary>
		/// Returns the existing collection for this exact source and event, or builds one bound to
		/// the reflected EventInfo and appends it. A second AddHandler with the same source and
		/// event therefore reuses the first collection.
		/// </summary>
		static WeakEventHandlerCollection GetOrAddWeakEventHandlerCollection(Type sourceType, object source, string eventName)
		{
			WeakEventHandlerCollection weakEventHandlers;
			if (!TryGetWeakEventHandlerCollection(sourceType, source, eventName, out weakEventHandlers))
			{
				EventInfo eventInfo;
				if (!TryGetEventInfo(sourceType, eventName, out eventInfo))
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to locate event '{0}'", eventName));

				weakEventHandlers = new WeakEventHandlerCollection(source, eventInfo);

				_WeakEventHandlerCollections.Add(weakEventHandlers);
			}
			return weakEventHandlers;
		}

		public static void RemoveHandler(object source, string eventName, Delegate handler)
		{
			if (source == null) throw new ArgumentNullException("source");

			RemoveHandler(source.GetType(), source, eventName, handler);
		}

		public static void RemoveHandler<TEventSource>(TEventSource source, string eventName, Delegate handler)
			where TEventSource : class
		{
			RemoveHandler(typeof(TEventSource), source, eventName, handler);
		}

		public static void RemoveHandler<TEventSource, TEventHandler>(TEventSource source, string eventName, TEventHandler handler)
			where TEventSource : class
			where TEventHandler : class
		{
			// This overload checks source and eventName up front. The Type-based overload accepts
			// a null or empty name and then simply finds no collection.
			if (source == null) throw new ArgumentNullException("source");
			if (eventName == null) throw new ArgumentNullException("eventName");
			if (handler == null) throw new ArgumentNullException("handler");

			var handlerDelegate = handler as Delegate;
			if (handlerDelegate == null) throw new ArgumentException("Value must be a delegate", "handler");

			RemoveHandler(typeof(TEventSource), source, eventName, handlerDelegate);
		}

		public static void RemoveHandler(Type sourceType, object source, string eventName, Delegate handler)
		{
			if (sourceType == null) throw new ArgumentNullException("sourceType");
			if (handler == null) throw new ArgumentNullException("handler");

			WeakEventHandlerCollection weakEventHandlers;
			// Removing from a source or event that was never registered does nothing.
			if (TryGetWeakEventHandlerCollection(sourceType, source, eventName, out weakEventHandlers))
				weakEventHandlers.Remove(handler);
		}

		static bool TryGetEventInfo(Type sourceType, string eventName, out EventInfo result)
		{
			result = null;
			// A null type or a null or empty name returns false without any reflection.
			if (sourceType != null && !string.IsNullOrEmpty(eventName))
			{
				// Only public events are considered, both instance and static.
				result = sourceType.GetEvent(eventName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);
				// Type.GetEvent on an interface does not search inherited interfaces. For an
				// interface type, each base interface is tried in the order GetInterfaces returns
				// them, stopping at the first match.
				if (result == null && sourceType.IsInterface)
				{
					foreach (Type type in sourceType.GetInterfaces())
					{
						result = type.GetEvent(eventName, BindingFlags.Instance | BindingFlags.Public);
						if (result != null)
							break;
					}
				}
			}

			return result != null;
		}

		static bool TryGetWeakEventHandlerCollection(Type sourceType, object source, string eventName, out WeakEventHandlerCollection result)
		{
			result = null;
			if (sourceType != null && !string.IsNullOrEmpty(eventName))
			{
				// Looping over a copy lets dead entries be removed from the list during the scan
				// without breaking the enumeration.
				foreach (var weakEventHandler in _WeakEventHandlerCollections.ToArray())
				{
					if (!weakEventHandler.IsAlive)
						_WeakEventHandlerCollections.Remove(weakEventHandler);
					else if (weakEventHandler.SourceType != null && weakEventHandler.SourceType.IsAssignableFrom(sourceType) && string.Equals(weakEventHandler.EventName, eventName, StringComparison.Ordinal))
					{
						object valueOfSource;
						if (weakEventHandler.TryGetSource(out valueOfSource))
						{
							// Sources match only by reference identity, so two equal but distinct
							// objects get separate collections. The loop does not stop at a match,
							// so cleanup still covers the whole list.
							if (ReferenceEquals(source, valueOfSource))
								result = weakEventHandler;
						}
						else
							_WeakEventHandlerCollections.Remove(weakEventHandler);
					}
				}
			}

			return result != null;
		}
	}
}
