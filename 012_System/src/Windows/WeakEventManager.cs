/*
 * Keeps a process-wide list of WeakEventHandlerCollection objects keyed by source type, event name
 * and source object, and attaches or detaches handlers on named public events through them. Each
 * lookup copies the list under its lock and scans the copy outside it. During the scan it prunes
 * entries whose IsAlive is false or whose TryGetSource fails. Adding resolves the EventInfo by
 * reflection, then repeats the lookup under the lock before inserting. Removing never creates an
 * entry.
 */
namespace System.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public static class WeakEventManager
    {
        #region Construction

        /// <summary>
        /// Every read and write of this list locks on the list itself.
        /// </summary>
        private static readonly List<WeakEventHandlerCollection> _WeakEventHandlerCollections = new List<WeakEventHandlerCollection>();
        private static Action<WeakEventHandlerCollection> _Cleanup;

        #endregion Construction

        #region Internals

        private static Boolean TryGetWeakEventHandlerCollection(Type sourceType, Object source, String eventName, out WeakEventHandlerCollection result)
        {
            result = null;

            WeakEventHandlerCollection[] weakEventHandleCollections;

            lock (_WeakEventHandlerCollections)
            {
                // The snapshot lets IsAlive and TryGetSource run without the lock held, though the
                // list may change before dead entries are removed below.
                weakEventHandleCollections = _WeakEventHandlerCollections.ToArray();
            }

            List<WeakEventHandlerCollection> dead = new List<WeakEventHandlerCollection>();

            foreach (WeakEventHandlerCollection weakEventHandlerCollection in weakEventHandleCollections)
            {
                // Dead entries are collected whatever event they belong to, so each lookup also
                // tidies the whole list. The type must match exactly, the name is compared
                // ordinally, and the source by reference, so equal but distinct sources get
                // separate entries.
                if (!weakEventHandlerCollection.IsAlive) { dead.Add(weakEventHandlerCollection); }
                else if (weakEventHandlerCollection.SourceType == sourceType && weakEventHandlerCollection.EventName == eventName)
                {
                    Object target;

                    if (weakEventHandlerCollection.TryGetSource(out target))
                    {
                        // If several entries match, the last one in list order is returned.
                        if (Object.ReferenceEquals(source, target)) { result = weakEventHandlerCollection; }
                    }
                    else { dead.Add(weakEventHandlerCollection); }
                }
            }

            if (dead.Count > 0)
            {
                lock (_WeakEventHandlerCollections)
                {
                    // List.Remove ignores entries that another thread already pruned, so
                    // overlapping cleanups just do nothing for those.
                    dead.ForEach((weakEventHandlerCollection) => _WeakEventHandlerCollections.Remove(weakEventHandlerCollection));
                }
            }

            return result != null;
        }

        private static WeakEventHandlerCollection GetOrAddWeakEventHandlerCollection(Type sourceType, Object source, String eventName)
        {
            WeakEventHandlerCollection result;

            // The unlocked check serves the common case. The repeat under the re-entrant lock
            // stops two threads from both adding an entry for the same source and event.
            if (!TryGetWeakEventHandlerCollection(sourceType, source, eventName, out result))
            {
                EventInfo eventInfo;

                // An unknown event name throws here, before any lock is taken.
                if (!TryGetEventInfo(sourceType, eventName, out eventInfo)) { throw new InvalidOperationException(String.Format("Unable to locate event \"{0}\"", eventName)); }

                lock (_WeakEventHandlerCollections)
                {
                    if (!TryGetWeakEventHandlerCollection(sourceType, source, eventName, out result))
                    {
                        result = new WeakEventHandlerCollection(source, eventInfo);
                        _WeakEventHandlerCollections.Add(result);
                    }
                }
            }

            return result;
        }

        private static Boolean TryGetEventInfo(Type sourceType, String eventName, out EventInfo result)
        {
            if (sourceType == null) { throw new ArgumentNullException(nameof(sourceType)); }

            // Only public events, instance or static, are found; no match yields null and so
            // false. A null eventName makes GetEvent throw ArgumentNullException.
            result = sourceType.GetEvent(eventName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public);

            return result != null;
        }

        #endregion Internals

        #region Static

        public static void AddHandler(Object source, String eventName, Delegate handler)
        {
            if (source == null) { throw new ArgumentNullException(nameof(source)); }
            if (handler == null) { throw new ArgumentNullException(nameof(handler)); }

            // This overload uses the runtime type of source, while the generic overloads use the
            // compile-time TEventSource. Because types are matched exactly, one object reached
            // both ways can end up in two separate entries.
            AddHandler(source.GetType(), source, eventName, handler);
        }

        public static void AddHandler<TEventSource>(TEventSource source, String eventName, Delegate handler) where TEventSource : class
        {
            AddHandler(typeof(TEventSource), source, eventName, handler);
        }

        public static void AddHandler<TEventSource, TEventArgs>(TEventSource source, String eventName, EventHandler<TEventArgs> handler)
            where TEventSource : class
            where TEventArgs : EventArgs
        {
            AddHandler(typeof(TEventSource), source, eventName, handler);
        }

        public static void AddHandler(Type sourceType, Object source, String eventName, Delegate handler)
        {
            if (sourceType == null) { throw new ArgumentNullException(nameof(sourceType)); }
            if (handler == null) { throw new ArgumentNullException(nameof(handler)); }

            WeakEventHandlerCollection weakEventHandlerCollection = GetOrAddWeakEventHandlerCollection(sourceType, source, eventName);
            weakEventHandlerCollection.Add(handler);
        }

        public static void RemoveHandler(Object source, String eventName, Delegate handler)
        {
            if (source == null) { throw new ArgumentNullException(nameof(source)); }

            RemoveHandler(source.GetType(), source, eventName, handler);
        }

        public static void RemoveHandler<TEventSource>(TEventSource source, String eventName, Delegate handler) where TEventSource : class
        {
            RemoveHandler(typeof(TEventSource), source, eventName, handler);
        }

        public static void RemoveHandler<TEventSource, TEventArgs>(TEventSource source, String eventName, EventHandler<TEventArgs> handler)
            where TEventSource : class
            where TEventArgs : EventArgs
        {
            RemoveHandler(typeof(TEventSource), source, eventName, handler);
        }

        public static void RemoveHandler(Type sourceType, Object source, String eventName, Delegate handler)
        {
            if (sourceType == null) { throw new ArgumentNullException(nameof(sourceType)); }
            if (handler == null) { throw new ArgumentNullException(nameof(handler)); }

            WeakEventHandlerCollection weakEventHandlerCollection;

            // Removal only looks up, so a missing entry or an unknown event name makes the call do
            // nothing.
            if (TryGetWeakEventHandlerCollection(sourceType, source, eventName, out weakEventHandlerCollection)) { weakEventHandlerCollection.Remove(handler); }
        }

        #endregion Static
    }
}
