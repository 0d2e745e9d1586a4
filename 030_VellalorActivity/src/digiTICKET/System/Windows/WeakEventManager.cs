/*
 * Keeps a static registry of WeakEventHandlerCollection objects, each matched by source type,
 * event name and source object, and routes handler registration to them. The AddHandler overloads
 * resolve a source type, find or create the matching collection and add the delegate. The
 * RemoveHandler overloads find the collection and remove from it, and do nothing when none exists.
 * Every lookup copies the registry under its lock, scans the copy and then prunes collections
 * whose source has been collected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Vellalor.Activity.digiTICKET.System.Windows
{
    public static class WeakEventManager
    {
        public static void AddHandler(object source, string eventName, Delegate handler)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // The runtime type of source is used here, whereas the generic overloads use the
            // static type argument. Lookups compare source types exactly, so an add and a remove
            // for the same handler only meet when both produce the same type.
            AddHandler(source.GetType(), source, eventName, handler);
        }
        public static void AddHandler<TEventSource>(TEventSource source, string eventName, Delegate handler) where TEventSource : class
        {
            AddHandler(typeof(TEventSource), source, eventName, handler);
        }
        public static void AddHandler<TEventSource, TEventHandler>(TEventSource source, string eventName, TEventHandler handler) where TEventSource : class where TEventHandler : class
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            // TEventHandler is only constrained to be a class, so the delegate check happens at
            // run time and a non-delegate handler throws ArgumentException.
            Delegate @delegate = handler as Delegate;
            if (@delegate == null)
            {
                throw new ArgumentException("Value must be a delegate", "handler");
            }
            AddHandler(typeof(TEventSource), source, eventName, @delegate);
        }
        public static void AddHandler(Type sourceType, object source, string eventName, Delegate handler)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            if (eventName == null)
            {
                throw new ArgumentNullException("eventName");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            WeakEventHandlerCollection weakEventHandlerCollection = GetOrAddWeakEventHandlerCollection(sourceType, source, eventName);
            weakEventHandlerCollection.Add(handler);
        }
        private static WeakEventHandlerCollection GetOrAddWeakEventHandlerCollection(Type sourceType, object source, string eventName)
        {
            WeakEventHandlerCollection weakEventHandlerCollection;
            // When no live collection matches, the event is resolved by reflection before anything
            // is created. An unknown event name therefore throws InvalidOperationException and
            // leaves the registry unchanged.
            if (!TryGetWeakEventHandlerCollection(sourceType, source, eventName, out weakEventHandlerCollection))
            {
                EventInfo eventInfo;
                if (!TryGetEventInfo(sourceType, eventName, out eventInfo))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to locate event '{0}'", new object[]
                    {
                        eventName
                    }));
                }
                weakEventHandlerCollection = new WeakEventHandlerCollection(source, eventInfo);
                lock (_WeakEventHandlerCollections)
                {
                    _WeakEventHandlerCollections.Add(weakEventHandlerCollection);
                }
            }
            return weakEventHandlerCollection;
        }
        public static void RemoveHandler(object source, string eventName, Delegate handler)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            RemoveHandler(source.GetType(), source, eventName, handler);
        }
        public static void RemoveHandler<TEventSource>(TEventSource source, string eventName, Delegate handler) where TEventSource : class
        {
            RemoveHandler(typeof(TEventSource), source, eventName, handler);
        }
        public static void RemoveHandler<TEventSource, TEventHandler>(TEventSource source, string eventName, TEventHandler handler) where TEventSource : class where TEventHandler : class
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (eventName == null)
            {
                throw new ArgumentNullException("eventName");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            Delegate @delegate = handler as Delegate;
            if (@delegate == null)
            {
                throw new ArgumentException("Value must be a delegate", "handler");
            }
            RemoveHandler(typeof(TEventSource), source, eventName, @delegate);
        }
        public static void RemoveHandler(Type sourceType, object source, string eventName, Delegate handler)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            WeakEventHandlerCollection weakEventHandlerCollection;
            // Removing a handler from a source or event that was never registered is a no-op
            // rather than an error.
            if (TryGetWeakEventHandlerCollection(sourceType, source, eventName, out weakEventHandlerCollection))
            {
                weakEventHandlerCollection.Remove(handler);
            }
        }
        private static bool TryGetEventInfo(Type sourceType, string eventName, out EventInfo result)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            // Public instance and static events on sourceType are searched.
            result = sourceType.GetEvent(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static);
            // For an interface type, GetEvent does not see events declared on the interfaces it
            // extends. Those interfaces are tried in the order GetInterfaces returns them, and the
            // first match wins.
            if (result == null && sourceType.IsInterface)
            {
                foreach (Type baseInterface in sourceType.GetInterfaces())
                {
                    result = baseInterface.GetEvent(eventName, BindingFlags.Instance | BindingFlags.Public);
                    if (result != null)
                    {
                        break;
                    }
                }
            }
            return result != null;
        }
        private static bool TryGetWeakEventHandlerCollection(Type sourceType, object source, string eventName, out WeakEventHandlerCollection result)
        {
            result = null;
            WeakEventHandlerCollection[] array;
            lock (_WeakEventHandlerCollections)
            {
                // The registry is copied under the lock so that the scan below runs without
                // holding it.
                array = _WeakEventHandlerCollections.ToArray();
            }
            List<WeakEventHandlerCollection> list = new List<WeakEventHandlerCollection>();
            // The loop does not stop at a match, so every dead collection is found. If two
            // collections match, the later one in the list is returned.
            foreach (WeakEventHandlerCollection weakEventHandlerCollection in array)
            {
                // Collections whose source is no longer alive are queued for removal, whatever
                // their type or event name.
                if (!weakEventHandlerCollection.IsAlive)
                {
                    list.Add(weakEventHandlerCollection);
                }
                else if (weakEventHandlerCollection.SourceType == sourceType && string.Equals(weakEventHandlerCollection.EventName, eventName, StringComparison.Ordinal))
                {
                    object obj;
                    if (weakEventHandlerCollection.TryGetSource(out obj))
                    {
                        // Sources are compared by reference, so an equal but distinct object does
                        // not match.
                        if (source == obj)
                        {
                            result = weakEventHandlerCollection;
                        }
                    }
                    else
                    {
                        // A match whose source cannot be obtained counts as dead and is pruned as
                        // well.
                        list.Add(weakEventHandlerCollection);
                    }
                }
            }
            if (list.Count > 0)
            {
                // Pruning happens under the lock on the live list; List.Remove just returns false
                // for an entry that is already gone.
                lock (_WeakEventHandlerCollections)
                {
                    list.ForEach(delegate(WeakEventHandlerCollection x)
                    {
                        _WeakEventHandlerCollections.Remove(x);
                    });
                }
            }
            return result != null;
        }
        /// <summary>
        /// Shared by all callers and used as its own lock object for every read and write.
        /// </summary>
        private static readonly List<WeakEventHandlerCollection> _WeakEventHandlerCollections = new List<WeakEventHandlerCollection>();
    }
}
