/*
 * Holds weak handler entries for one event of a source object and forwards that event to them
 * through WeakEventSource. The collection subscribes to the source when the first handler is added
 * and unsubscribes when the list becomes empty. Entries whose targets are no longer alive are
 * evicted during lookups in Remove and after each event dispatch. _SyncObject guards the list,
 * while OnEvent invokes a snapshot outside the lock so handlers can add or remove entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System.Windows
{
    internal class WeakEventHandlerCollection : WeakEventSource, IEnumerable<WeakEventHandler>
    {
        private List<WeakEventHandler> _InternalCollection;
        private object _SyncObject = new object();

        public WeakEventHandlerCollection(object eventSource, EventInfo eventInfo)
            : base(eventSource, eventInfo)
        {
            this._InternalCollection = new List<WeakEventHandler>();
        }

        public IEnumerator<WeakEventHandler> GetEnumerator()
        {
            // Enumerates the live list without taking _SyncObject; List's enumerator throws if the
            // list changes during enumeration.
            return _InternalCollection.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Must be called while holding _SyncObject. Dead entries are collected during the loop and
        /// removed afterwards, because a List cannot change under foreach. If several entries
        /// match, the last one wins. When nothing matches, eviction may have emptied the list, so
        /// listening is stopped if it did.
        /// </summary>
        private bool TryGetWeakEventHandlerLocked(Delegate handler, out WeakEventHandler result)
        {
            result = null;
            var deadHandlers = new List<WeakEventHandler>();
            foreach (var weakHandler in _InternalCollection)
            {
                if (weakHandler.IsAlive)
                {
                    if (weakHandler.IsMatch(handler))
                    {
                        result = weakHandler;
                    }
                }
                else
                {
                    deadHandlers.Add(weakHandler);
                }
            }

            if (deadHandlers.Count > 0)
                EvictLocked(deadHandlers);

            if (result == null)
                StopListeningIfEmptyLocked();
            
            return result != null;
        }

        public void Add(Delegate handler)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");

            object source;
            lock (_SyncObject)
            {
                _InternalCollection.Add(new WeakEventHandler(handler));
                // A count of 1 means the list has just gone from empty to non-empty, the only
                // point at which listening starts.
                if (_InternalCollection.Count == 1)
                {
                    if (TryGetSource(out source))
                    {
                        StartListening(source);
                    }
                    else
                    {
                        throw new InvalidOperationException("Unable to add hander to source");
                    }
                }
            }
        }

        public bool Remove(Delegate handler)
        {
            if (handler == null)
                throw new ArgumentNullException("handler");

            bool result = false;
            lock (_SyncObject)
            {
                WeakEventHandler foundHandler;
                if (TryGetWeakEventHandlerLocked(handler, out foundHandler))
                {
                    System.Diagnostics.Debug.WriteLine(
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} Removing '{1}'", GetType().Name, foundHandler)
                    );
                    // Removes the exact entry that was found, after which the source is
                    // unsubscribed if the list is now empty.
                    _InternalCollection.Remove(foundHandler);
                    StopListeningIfEmptyLocked();
                    result = true;
                }
            }
            return result;
        }

        /// <remarks>
        /// Assumed that this is called when you have the lock
        /// </remarks>
        private void EvictLocked(IEnumerable<WeakEventHandler> handlers)
        {
            foreach (var handler in handlers)
            {
                System.Diagnostics.Debug.WriteLine(
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} Evicting '{1}'", GetType().Name, handler)
                );
                _InternalCollection.Remove(handler);
            }
        }

        /// <remarks>
        /// Assumed that this is called when you have the lock
        /// </remarks>
        private void StopListeningIfEmptyLocked()
        {
            // Throws InvalidOperationException when the source can no longer be obtained to
            // unsubscribe from it.
            if (_InternalCollection.Count == 0)
            {
                object source;
                if (TryGetSource(out source))
                {
                    StopListening(source);
                }
                else
                {
                    throw new InvalidOperationException("Unable to add hander to source");
                }
            }
        }

        protected override void OnEvent(object sender, EventArgs e)
        {
            bool hasAtLeastOneAlive = false;
            WeakEventHandler[] handlers;
            lock (_SyncObject)
            {
                // Copies under the lock so handlers run without holding it.
                handlers = _InternalCollection.ToArray();
            }

            var listOfDeadHandlers = new List<WeakEventHandler>();
            foreach (var handler in handlers)
            {
                // An entry whose invocation returns false is treated as dead.
                if (handler.TryInvoke(sender, e))
                {
                    hasAtLeastOneAlive = true;
                }
                else
                {
                    listOfDeadHandlers.Add(handler);
                }
            }

            if (listOfDeadHandlers.Count > 0)
                lock (_SyncObject)
                    EvictLocked(listOfDeadHandlers);
            
            // Only stops listening if the list is empty when the lock is taken again, since
            // another thread may have added a handler in the meantime.
            if (!hasAtLeastOneAlive)
                lock (_SyncObject)
                    StopListeningIfEmptyLocked();

        }
    }
}
