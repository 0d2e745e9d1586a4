/*
 * Keeps the handlers for one event of one source as WeakEventHandler entries and subscribes itself
 * to that event only while it holds at least one. Adding the first handler attaches the
 * collection's own delegate, and removing the last detaches it; a separate interlocked counter
 * decides those transitions. When the event fires, OnEvent calls every entry from a snapshot and
 * evicts those whose invocation fails, and lookups for removal also evict entries that are no
 * longer alive. If the source is needed to subscribe or unsubscribe but has already been
 * collected, an InvalidOperationException is thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Threading;

namespace System.Windows
{
    internal class WeakEventHandlerCollection : WeakEventSource, IReadOnlyCollection<WeakEventHandler>
    {
        private List<WeakEventHandler> _InternalCollection;
        /// <summary>
        /// Kept alongside the list; Count reports it, and its moves to 1 and to 0 drive subscribing
        /// and unsubscribing.
        /// </summary>
        private int _Count;

        public WeakEventHandlerCollection(object eventSource, EventInfo eventInfo)
            : base(eventSource, eventInfo)
        {
            this._InternalCollection = new List<WeakEventHandler>();
        }

        #region IReadOnlyCollection<WeakEventHandler> Members

        public IEnumerator<WeakEventHandler> GetEnumerator()
        {
            return this._InternalCollection.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public int Count
        {
            get { return this._Count; }
        }
        #endregion
        public void Add(Delegate handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            this.Add(new WeakEventHandler(handler));
        }

        private void Add(WeakEventHandler value)
        {
            this._InternalCollection.Add(value);
            // Only the step from zero to one handler attaches to the event, so later adds just
            // grow the list. For a static event, TryGetSource succeeds with a null source.
            if (Interlocked.Increment(ref this._Count) == 1)
            {
                object source;
                if (!this.TryGetSource(out source))
                {
                    throw new InvalidOperationException("Unable to add hander to source");
                }
                this.StartListening(source);
            }
        }

        private bool Remove(WeakEventHandler value)
        {
            bool result = this._InternalCollection.Remove(value);
            if (result)
            {
                // Only a successful removal decrements, so removing an absent entry cannot
                // unsubscribe early.
                if (Interlocked.Decrement(ref this._Count) == 0)
                {
                    object source;
                    if (!this.TryGetSource(out source))
                    {
                        throw new InvalidOperationException("Unable to remove hander to source");
                    }
                    this.StopListening(source);
                }
            }
            return result;
        }

        public bool Remove(Delegate handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }

            bool result = false;

            WeakEventHandler weHandler;
            if (this.TryGetWeakEventHandler(handler, out weHandler))
            {
                Debug.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} Removing '{1}'", this.GetType().Name, weHandler));
                result = this.Remove(weHandler);
            }
            return result;
        }

        private bool TryGetWeakEventHandler(Delegate handler, out WeakEventHandler result)
        {
            result = null;

            WeakEventHandler target;
            // Iterates over a copy because dead entries are removed from the list inside the loop.
            // The loop does not stop at a match, so if several live entries match, the last one is
            // returned.
            WeakEventHandler[] handlers = this._InternalCollection.ToArray();
            
            for (int i = 0; i < handlers.Length; i++)
            {
                target = handlers[i];

                if (target.IsAlive)
                {                    
                    if (target.IsMatch(handler))
                    {
                        result = target;
                    }
                }
                else
                {
                    Debug.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} Evicting '{1}'", this.GetType().Name, handler));
                    // Evicting may bring the count to zero and detach from the event.
                    this.Remove(target);
                }
            }

            return result != null;
        }


        public override void OnEvent(object sender, EventArgs e)
        {
            WeakEventHandler handler;
            // The snapshot lets entries be evicted during the loop without disturbing the
            // iteration.
            WeakEventHandler[] handlers = this._InternalCollection.ToArray();
            for (int i = 0; i < handlers.Length; i++)
            {
                handler = handlers[i];
                // A false result from TryInvoke evicts the entry, so a handler that cannot be
                // invoked is not tried again.
                if (!handler.TryInvoke(sender, e))
                {
                    Debug.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} Evicting '{1}'", this.GetType().Name, handler));
                    this.Remove(handler);
                }
            }
        }

    }
}
