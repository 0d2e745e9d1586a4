using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;

namespace Vellalor.Activity.belsaTro.System.Windows
{
    /// <summary>
    /// A strongly typed collection of weak event handlers.
    /// </summary>
    internal class WeakEventHandlerCollection : WeakEventSource, IEnumerable<WeakEventHandler>
    {
        /// <summary>Internal collection.</summary>
        private List<WeakEventHandler> _InternalCollection;

        /// <summary>Syncronization object.</summary>
        private object _SyncObject = new object();

        /// <summary>
        /// Initialize a new instance of <see cref="WeakEventHandlerCollection"/>.
        /// </summary>
        public WeakEventHandlerCollection(object eventSource, EventInfo eventInfo) : base(eventSource, eventInfo)
        {
            // Create list
            _InternalCollection = new List<WeakEventHandler>();
        }

        /// <summary>
        /// Gets an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that iterates through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that iterates through the collection.</returns>
        public IEnumerator<WeakEventHandler> GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        /// <summary>
        /// Adds a event handler to the collection.
        /// </summary>
        public void Add(Delegate handler)
        {
            // Check
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            lock (_SyncObject)
            {
                // Weak event handler
                _InternalCollection.Add(new WeakEventHandler(handler));

                // The source is subscribed to only on the transition from zero to one handler, so
                // it is subscribed once however many delegates are added.
                if (_InternalCollection.Count == 1)
                {
                    object source;
                    if (TryGetSource(out source))
                    {
                        StartListening(source);
                    }
                    else
                    {
                        // The new handler is already in the list when this is thrown, so the count
                        // is 1 and a later Add will not retry StartListening.
                        throw new InvalidOperationException("Unable to add hander to source");
                    }
                }
            }
        }

        /// <summary>
        /// Evict dead items from collection (requires syncronization).
        /// </summary>
        private void EvictLocked(IEnumerable<WeakEventHandler> handlers)
        {
            // Each handler is removed by reference; if it is already gone, List.Remove returns
            // false and nothing changes.
            foreach (WeakEventHandler evictee in handlers)
            {
                Debug.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} Evicting '{1}'", GetType().Name, evictee));
                _InternalCollection.Remove(evictee);
            }
        }

        /// <summary>
        /// Called when the server raises the event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event data.</param>
        /// <seealso cref="WeakEventSource.OnEvent(Object, EventArgs)"/>
        protected override void OnEvent(object sender, EventArgs e)
        {
            bool isActiveHandler = false;
            WeakEventHandler[] handlers;
            // Handlers found dead during this pass are gathered here and removed afterwards under
            // the lock, so the shared list is never changed while it is being walked.
            List<WeakEventHandler> handlersNotInvoked = new List<WeakEventHandler>();

            lock (_SyncObject)
            {
                // A snapshot is taken so handlers run outside the lock; a handler that calls Add
                // or Remove on this collection can then take the lock without deadlocking or
                // invalidating the loop.
                handlers = _InternalCollection.ToArray();
            }

            // Iterate over duplicate array and find (not) active handlers
            foreach (WeakEventHandler handler in handlers)
            {
                // Active handler
                if (handler.TryInvoke(sender, e))
                {
                    isActiveHandler = true;
                }
                else
                {
                    // TryInvoke returning false marks the handler as one to evict; the shown code
                    // treats every such handler as no longer usable.
                    handlersNotInvoked.Add(handler);
                }
            }

            if (handlersNotInvoked.Count > 0)
            {
                lock (_SyncObject)
                {
                    // Finally delete not invoked items from real collection
                    EvictLocked(handlersNotInvoked);
                }
            }

            // Check
            if (!isActiveHandler)
            {
                lock (_SyncObject)
                {
                    // There are no more active handlers
                    StopListeningIfEmptyLocked();
                }
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="handler">The object to remove from the collection.</param>
        public bool Remove(Delegate handler)
        {
            // Check
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            bool result = false;
            lock (_SyncObject)
            {
                WeakEventHandler weakEventHandler;
                // This lookup also evicts dead entries and may stop listening, so a Remove that
                // finds nothing can still shrink the collection.
                if (TryGetWeakEventHandlerLocked(handler, out weakEventHandler))
                {
                    Debug.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} Removing '{1}'", GetType().Name, weakEventHandler));

                    // Remove event
                    _InternalCollection.Remove(weakEventHandler);

                    // Check
                    StopListeningIfEmptyLocked();

                    result = true;
                }
            }

            // True only when a live entry matching the delegate was found and removed; only one
            // entry is removed even if the same delegate was added more than once.
            return result;
        }

        /// <summary>
        /// Stop listing (requires syncronization).
        /// </summary>
        private void StopListeningIfEmptyLocked()
        {
            // Only an empty list unsubscribes, so this is safe to call after any removal.
            if (_InternalCollection.Count == 0)
            {
                object source;
                if (TryGetSource(out source))
                {
                    StopListening(source);
                }
                else
                {
                    // Stopping and starting both rely on TryGetSource; if the source cannot be
                    // reached, this throws from inside Remove or the event callback.
                    throw new InvalidOperationException("Unable to add hander to source");
                }
            }
        }

        /// <summary>
        /// Try to get a weak event handler for a given handler (requires syncronization).
        /// </summary>
        /// <param name="handler">The delegate to search for.</param>
        private bool TryGetWeakEventHandlerLocked(Delegate handler, out WeakEventHandler result)
        {
            result = null;
            var evicted = new List<WeakEventHandler>();

            foreach (var item in _InternalCollection)
            {
                // Check
                if (item.IsAlive)
                {
                    if (item.IsMatch(handler))
                    {
                        // The loop keeps going after a match so that every dead entry is
                        // collected; when several live entries match, the last one found is
                        // returned.
                        result = item;
                    }
                }
                else
                {
                    evicted.Add(item);
                }
            }

            if (evicted.Count > 0)
            {
                // Evict drained items
                EvictLocked(evicted);
            }

            if (result == null)
            {
                // With no match, the evictions above may have emptied the list, so listening is
                // stopped here as well.
                StopListeningIfEmptyLocked();
            }

            return result != null;
        }
    }
}
