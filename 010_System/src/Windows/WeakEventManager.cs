/*
 * Keeps a process-wide registry that attaches delegates to events by name through
 * WeakEventHandlerCollection objects, one per source object and event. Every AddHandler overload
 * validates its arguments and funnels into GetOrAddWeakEventHandlerCollection, which finds an
 * existing collection or resolves the event by reflection and creates one; the RemoveHandler
 * overloads only look up and never create. Lookups scan a snapshot of the shared list taken under
 * a lock and, as a side effect, prune collections that are no longer alive or whose source can no
 * longer be obtained, so pruning happens only while handlers are added or removed.
 */
using System.Collections.Generic;
using System.Reflection;

namespace System.Windows
{
    public static class WeakEventManager
    {
        /// <summary>
        /// Shared by all threads; every read or change of the list itself happens under a lock on
        /// the list.
        /// </summary>
        static readonly List<WeakEventHandlerCollection> _WeakEventHandlerCollections = new List<WeakEventHandlerCollection>();

        static Action<WeakEventHandlerCollection> me;

        public static void AddHandler(object source, string eventName, Delegate handler)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            // Finds the event on the runtime type of the source, whereas the generic overloads use
            // the static type argument, which matters when the event is declared only on a derived
            // type.
            AddHandler(source.GetType(), source, eventName, handler);
        }

        public static void AddHandler<TEventSource>(TEventSource source, string eventName, Delegate handler)
            where TEventSource : class
        {
            // A null source is not rejected here; it is passed on unchanged, the same value the
            // static-event overloads pass.
            AddHandler(typeof(TEventSource), source, eventName, handler);
        }

        public static void AddHandler<TEventSource, TEventHandler>(TEventSource source, string eventName, TEventHandler handler)
            where TEventSource : class
            where TEventHandler : class
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            // The TEventHandler constraint only requires a reference type, so the delegate check
            // happens at run time with as, and a non-delegate handler throws ArgumentException.
            Delegate dela = handler as Delegate;
            if (dela == null)
            {
                throw new ArgumentException("Value must be a delegate", "handler");
            }

            AddHandler(typeof(TEventSource), source, eventName, dela);
        }

        public static void AddHandler<TEventHandler>(Type sourceType, object source, string eventName, TEventHandler handler)
            where TEventHandler : class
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

            Delegate dela = handler as Delegate;
            if (dela == null)
            {
                throw new ArgumentException("Value must be a delegate", "handler");
            }

            WeakEventHandlerCollection weakEventHandlerCollection = GetOrAddWeakEventHandlerCollection(sourceType, source, eventName);
            weakEventHandlerCollection.Add(dela);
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

        public static void AddHandler(Type sourceType, string eventName, Delegate handler)
        {
            // Overload for static events: the source passed on is null, and lookups compare
            // sources by reference, so removal must also pass a null source to match.
            AddHandler(sourceType, null, eventName, handler);
        }

        public static void AddHandler<TEventHandler>(Type sourceType, string eventName, TEventHandler handler)
            where TEventHandler : class
        {
            AddHandler(sourceType, null, eventName, handler);
        }

        static WeakEventHandlerCollection GetOrAddWeakEventHandlerCollection(Type sourceType, object source, string eventName)
        {
            WeakEventHandlerCollection weakEventHandlerCollection;
            // First lookup creates nothing; only on a miss is the event resolved, and an unknown
            // event throws InvalidOperationException before any collection is created.
            if (TryGetWeakEventHandlerCollection(sourceType, source, eventName, out weakEventHandlerCollection) == false)
            {
                EventInfo eventInfo;
                if (TryGetEventInfo(sourceType, eventName, out eventInfo) == false)
                {
                    throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unable to locate event '{0}'", eventName));
                }

                // The second lookup inside the lock stops two threads that both missed from adding
                // two collections for the same source and event; the nested lock the lookup takes
                // is allowed because Monitor locks are reentrant on the same thread.
                lock (_WeakEventHandlerCollections)
                {
                    if (TryGetWeakEventHandlerCollection(sourceType, source, eventName, out weakEventHandlerCollection) == false)
                    {
                        weakEventHandlerCollection = new WeakEventHandlerCollection(source, eventInfo);
                        _WeakEventHandlerCollections.Add(weakEventHandlerCollection);
                    }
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

        public static void RemoveHandler<TEventSource>(TEventSource source, string eventName, Delegate handler)
            where TEventSource : class
        {
            RemoveHandler(typeof(TEventSource), source, eventName, handler);
        }

        public static void RemoveHandler<TEventSource, TEventHandler>(TEventSource source, string eventName, TEventHandler handler)
            where TEventSource : class
            where TEventHandler : class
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

            Delegate dela = handler as Delegate;
            if (dela == null)
            {
                throw new ArgumentException("Value must be a delegate", "handler");
            }

            RemoveHandler(typeof(TEventSource), source, eventName, dela);
        }

        /// <summary>
        /// Unlike the add path this checks neither eventName nor that the event exists; if no
        /// collection matches the source and event, the call returns without effect.
        /// </summary>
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
            if (TryGetWeakEventHandlerCollection(sourceType, source, eventName, out weakEventHandlerCollection) == true)
            {
                weakEventHandlerCollection.Remove(handler);
            }
        }

        static bool TryGetEventInfo(Type sourceType, string eventName, out System.Reflection.EventInfo result)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }

            // Only public events are considered, so a non-public event ends in the
            // InvalidOperationException of the add path.
            result = sourceType.GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);

            // GetEvent on an interface type does not search the interfaces it extends, so for an
            // interface source each base interface is tried in turn and the first match wins.
            if (result == null && sourceType.IsInterface == true)
            {
                foreach (var i in sourceType.GetInterfaces())
                {
                    result = i.GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance);
                    if (result != null)
                    {
                        break;
                    }
                }
            }

            return result != null;
        }

        static bool TryGetWeakEventHandlerCollection(Type sourceType, object source, string eventName, out WeakEventHandlerCollection result)
        {
            result = null;
            WeakEventHandlerCollection[] snapshot;
            // The list is copied under the lock and scanned outside it, so the IsAlive and
            // TryGetSource checks run without blocking other threads; collections added after the
            // copy is taken are not seen by this scan.
            lock (_WeakEventHandlerCollections)
            {
                snapshot = _WeakEventHandlerCollections.ToArray();
            }

            var collectionsToRemove = new List<WeakEventHandlerCollection>();
            // The scan continues after a match so every dead collection in the snapshot is found;
            // if more than one collection matches, the last one in list order is returned.
            foreach (WeakEventHandlerCollection weakEventHandlerCollection in snapshot)
            {
                if (weakEventHandlerCollection.IsAlive == false)
                {
                    collectionsToRemove.Add(weakEventHandlerCollection);
                    continue;
                }

                // SourceType is the event's declaring type, which may be a base class or base
                // interface of sourceType.
                if (weakEventHandlerCollection.SourceType != null && weakEventHandlerCollection.SourceType.IsAssignableFrom(sourceType) && string.Equals(weakEventHandlerCollection.EventName, eventName, StringComparison.Ordinal))
                {
                    object weakColSource;
                    if (weakEventHandlerCollection.TryGetSource(out weakColSource) == true)
                    {
                        if (object.ReferenceEquals(source, weakColSource))
                        {
                            result = weakEventHandlerCollection;
                        }
                    }
                    else
                    {
                        // A collection matching type and event name whose source can no longer be
                        // obtained is pruned, even when it is not the one being looked for.
                        collectionsToRemove.Add(weakEventHandlerCollection);
                    }
                }
            }

            if (collectionsToRemove.Count > 0)
            {
                lock (_WeakEventHandlerCollections)
                {
                    // Pruning uses List.Remove, which removes the first equal entry and simply
                    // returns false for an entry another thread already removed after the
                    // snapshot.
                    collectionsToRemove.ForEach(x => _WeakEventHandlerCollections.Remove(x));
                }
            }

            return result != null;
        }
    }
}
