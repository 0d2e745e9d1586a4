/*
 * Provides a read-only dictionary whose values are computed on demand. Each lookup first checks an
 * internal cache. On a miss it asks the subclass through TryGetValueInternal, then stores either
 * the found value or an empty marker for that key. Enumeration, Count, Keys and Values reflect
 * only keys already looked up, cached misses included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Collections.Generic
{
    public abstract class LazyReadOnlyDictionary<TKey, TValue>
        : IReadOnlyDictionary<TKey, TValue>
    {
        #region Fields and Properties

        /// <summary>
        /// Holds every key looked up so far. A container whose HasValue is false records a miss, so
        /// the subclass is not asked again for that key.
        /// </summary>
        private IDictionary<TKey, ValueContainerBase<TValue>> _InternalDictionary;
        
        public virtual bool IsReadOnly { get { return true; } }

        #endregion Fields and Properties

        protected LazyReadOnlyDictionary()
        {
            _InternalDictionary = new Dictionary<TKey, ValueContainerBase<TValue>>();
        }

        protected LazyReadOnlyDictionary(IEqualityComparer<TKey> comparer)
        {
            _InternalDictionary = new Dictionary<TKey, ValueContainerBase<TValue>>(comparer);
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (GetEnumerator());
        }

        #region IEnumerable<KeyValuePair<TKey, TValue>> Members

        public virtual IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _InternalDictionary
                .Select(x => new KeyValuePair<TKey, TValue>(x.Key, x.Value.Value))
                .GetEnumerator();
        }

        #endregion IEnumerable<KeyValuePair<TKey, TValue>> Members

        #endregion IEnumerable Members

        #region IReadOnlyDictionary<TKey, TValue> Members

        public virtual int Count { get { return (_InternalDictionary.Count); } }

        public virtual IEnumerable<TKey> Keys { get { return (_InternalDictionary.Keys); } }
        public virtual IEnumerable<TValue> Values { get { return (_InternalDictionary.Values.Select(x => x.Value).ToList()); } }

        /// <summary>
        /// A miss does not throw here; whatever TryGetValue left in its out value is returned.
        /// </summary>
        public virtual TValue this[TKey key]
        {
            get
            {
                TValue result; TryGetValue(key, out result);
                return (result);
            }
        }

        public virtual bool ContainsKey(TKey key)
        {
            // A cached miss is reported as absent, since only a key with a value counts as present.
            TValue value; return (TryGetValue(key, out value));
        }

        public virtual bool TryGetValue(TKey key, out TValue value)
        {
            ValueContainerBase<TValue> result;
            if (_InternalDictionary.TryGetValue(key, out result))
                value = result.Value;
            else
            {
                // The subclass is asked at most once per key. If it throws, the next line never
                // runs, nothing is cached, and a later lookup asks again.
                result = TryGetValueInternal(key, out value) ? new ValueContainer<TValue>(value) : ValueContainer<TValue>.Empty;
                _InternalDictionary[key] = result;
            }
            // Success is taken from the container rather than the out value, so a cached miss also
            // reports false.
            return (result.HasValue);
        }
        protected abstract bool TryGetValueInternal(TKey key, out TValue value);

        #endregion IReadOnlyDictionary<TKey, TValue> Members
    }
}
