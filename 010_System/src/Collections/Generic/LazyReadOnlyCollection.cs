/*
 * Caches items fetched by index through the subclass's TryGetItemAt, growing a list of value
 * containers as indices are asked for. The first index found missing is kept as an upper bound on
 * the count. TryGetItem and Count share one lock. TryGetItem fills the cache and lowers the bound.
 * When the cache does not yet reach the bound, Count searches for the end of the items by probing
 * TryGetItemAt directly. The search relies on items existing at every index below the count and at
 * none above it.
 */
using System.Threading;

namespace System.Collections.Generic
{
    internal abstract class LazyReadOnlyCollection<T> : IReadOnlyCollection<T>
    {
        /// <summary>
        /// Slot i holds the container for index i. Apart from Clear, slots are only ever appended,
        /// so list position always matches index.
        /// </summary>
        private List<ValueContainerBase<T>> _InternalCollection = new List<ValueContainerBase<T>>();
        /// <summary>
        /// Smallest index known to hold no item; it stays int.MaxValue until a lookup fails.
        /// </summary>
        private int _PossibleCount = int.MaxValue;
        private object _SyncRoot = new object();

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        protected abstract bool TryGetItemAt(int index, out T result);

        protected int KnownCount
        {
            get
            {
                return this._InternalCollection.Count;
            }
        }

        /// <summary>
        /// Pads the cache with lazy containers up to and including index, then stores the value
        /// there.
        /// </summary>
        protected void SetValueAt(int index, T value)
        {
            // With an empty cache and index 3, containers for 0, 1, 2 and 3 are added before the
            // assignment.
            while (this._InternalCollection.Count <= index)
            {
                this._InternalCollection.Add(this.CreateValueContainer(this._InternalCollection.Count));
            }

            this._InternalCollection[index].Value = value;
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            // Stops at the first index TryGetItem reports as absent. The lock is taken once per
            // item, not across the whole walk.
            var index = 0;
            T current;
            while (this.TryGetItem(index++, out current))
            {
                yield return current;
            }
        }

        public virtual int Count
        {
            get
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this._SyncRoot, ref lockTaken);

                    // When the cache already reaches the bound, the count is exact. Otherwise
                    // GetCount searches between the last cached index and the bound.
                    return
                        (this._PossibleCount == this._InternalCollection.Count)
                        ? this._PossibleCount
                        : this.GetCount();
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(_SyncRoot);
                }
            }
        }

        protected void Clear()
        {
            // Only the cache is emptied; _PossibleCount keeps its value.
            this._InternalCollection.Clear();
        }

        protected virtual ValueContainerBase<T> CreateValueContainer(int index)
        {
            return new LazyValueContainer<int, T>(index, this.TryGetItemAt);
        }

        private int GetCount()
        {
            // rangeEnd is the highest index known to exist and rangeBegin the lowest known not to.
            // The loop ends when the two are adjacent, and rangeBegin is the count.
            var rangeBegin = this._PossibleCount;
            var rangeEnd = this._InternalCollection.Count - 1;
            var delta = 10;

            while (rangeBegin > rangeEnd + 1)
            {
                // Each probe is the smaller of the midpoint and rangeEnd plus a step. The step
                // grows tenfold after each galloping probe and drops back to 10 after a miss or a
                // midpoint probe. With 25 items and an empty cache, the probes are 9 (hit), 109
                // (miss), 19 (hit), 64, 29, 24 (hit), 26 and 25, giving 25. The long sum keeps
                // int.MaxValue plus rangeEnd from overflowing.
                var t1 = (int)(((long)rangeBegin + rangeEnd) / 2);
                var t2 = rangeEnd + delta;
                var test = (t1 < t2) ? t1 : t2;
                delta = (t1 < t2) ? 10 : (delta * 10);
                T tmp;
                if (this.TryGetItemAt(test, out tmp))
                {
                    rangeEnd = test;
                }
                else
                {
                    rangeBegin = test;
                    delta = 10;
                }
            }

            return rangeBegin;
        }

        protected bool TryGetItem(int index, out T result)
        {
            if (index < 0)
                throw new ArgumentOutOfRangeException("index");

            bool lockTaken = false;
            try
            {
                Monitor.Enter(this._SyncRoot, ref lockTaken);

                if (index < this._InternalCollection.Count)
                {
                    result = this._InternalCollection[index].Value;
                    return true;
                }
                else if (index < this._PossibleCount)
                {
                    // A fresh container is built for the requested index. When it has a value, any
                    // gap below it is filled with containers so that list position still matches
                    // index.
                    var newValue = this.CreateValueContainer(index);
                    if (newValue.HasValue)
                    {
                        while (this._InternalCollection.Count < index)
                        {
                            this._InternalCollection.Add(this.CreateValueContainer(this._InternalCollection.Count));
                        }

                        this._InternalCollection.Add(newValue);
                        result = newValue.Value;
                        return true;
                    }
                    else
                    {
                        // A miss lowers the bound to this index, so later uncached lookups at or
                        // past it return false without building a container.
                        this._PossibleCount = index;
                        result = default(T);
                        return false;
                    }
                }
            }
            finally
            {
                if (lockTaken) Monitor.Exit(_SyncRoot);
            }

            result = default(T);
            return false;
        }
    }
}
