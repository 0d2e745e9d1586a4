/*
 * Holds a value for one fixed key and fetches it on demand through a try-get delegate, keeping it
 * only behind a weak reference. The first read of HasValue or Value runs CheckValue once under a
 * lock. If the delegate succeeds, the result is wrapped in a weak reference; if it fails, the
 * container stays empty for good. Value later re-runs the delegate when the target has been
 * collected.
 */
namespace System.Collections.Generic
{
    internal class LazyWeakValueContainer<TKey, TValue> : ValueContainerBase<TValue>
    {
        private readonly TKey _Key;
        private TryGetValueDelegate<TKey, TValue> _TryGetValueDelegate;
        private WeakReference<TValue> _Value;
        /// <summary>
        /// Volatile so HasValue and Value can skip the lock once the check is done. It is set only
        /// after _Value is assigned, so a reader that sees true also sees the final _Value.
        /// </summary>
        private volatile bool _ValueChecked;

        public override Boolean HasValue
        {
            get
            {
                if (!_ValueChecked)
                    CheckValue();

                // Reports whether the first lookup succeeded, not whether the weak target is still
                // alive.
                return _Value != null;
            }
        }

        public override TValue Value
        {
            get
            {
                if (!_ValueChecked)
                    CheckValue();

                TValue item;
                if (_Value != null)
                {
                    if (!_Value.TryGetTarget(out item))
                    {
                        // The target was collected, so the item is fetched again and stored back;
                        // if the refetch fails, reading Value throws even though HasValue is true.
                        if (_TryGetValueDelegate(_Key, out item))
                        {
                            this._Value.SetTarget(item);
                        }
                        else
                        {
                            throw new InvalidOperationException();
                        }
                    }
                }
                else
                {
                    item = default(TValue);
                }

                return item;
            }
        }

        private object _SyncRoot = new object();
        
        public LazyWeakValueContainer(TKey key, TryGetValueDelegate<TKey, TValue> tryGetValueDelegate)
        {
            if (tryGetValueDelegate == null)
                throw new ArgumentNullException("tryGetValueDelegate");

            this._Key = key;
            this._TryGetValueDelegate = tryGetValueDelegate;
        }

        private void CheckValue()
        {
            TValue value;
            lock (_SyncRoot)
            {
                // Re-checked inside the lock because another thread may have finished the lookup
                // while this one waited.
                if (!_ValueChecked)
                {
                    if (_TryGetValueDelegate(_Key, out value))
                    {
                        _Value = new WeakReference<TValue>(value);
                    }

                    _ValueChecked = true;
                }
            }
        }
    }
}
