/*
 * Implements IDictionary on a plain list of key/value pairs, so enumeration, Keys, Values and
 * CopyTo all yield entries in insertion order. Every key lookup goes through IndexOfKey, a linear
 * scan that uses the optional comparer or else Object.Equals, so lookups, adds and removes cost
 * O(n). Add rejects a key that is already present. The indexer setter replaces a value in place,
 * keeping its position, and appends keys it has not seen before.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.AutoUpdater.Utils
{
    internal class OrderPreservingDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        #region Fields

        /// <summary>
        /// When null, keys are compared with Object.Equals.
        /// </summary>
        private IEqualityComparer<TKey> _Comparer;
        private IList<KeyValuePair<TKey, TValue>> _InternalCollection;
 
        #endregion

        #region Constructors

        public OrderPreservingDictionary()
        {
            _InternalCollection = new List<KeyValuePair<TKey, TValue>>();
        }

        public OrderPreservingDictionary(IEqualityComparer<TKey> comparer)
            : this()
        {
            _Comparer = comparer;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Routed through Add so duplicate keys are rejected here too.
        /// </summary>
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            this.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            _InternalCollection.Clear();
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            TValue value;
            // The pair counts as present only when both the key and the value match.
            return this.TryGetValue(item.Key, out value) && Object.Equals(item.Value, value);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, Int32 arrayIndex)
        {
            // Entries are copied in insertion order.
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            TValue value;
            // The && chain short-circuits, so the key is removed only after its stored value has
            // matched.
            return this.TryGetValue(item.Key, out value) && Object.Equals(item.Value, value) && this.Remove(item.Key);
        }

        public void Add(TKey key, TValue value)
        {
            if (IndexOfKey(key) > -1)
            {
                // A duplicate key throws InvalidOperationException.
                throw new InvalidOperationException();
            }

            _InternalCollection.Add(new KeyValuePair<TKey, TValue>(key, value));
        }

        public Boolean ContainsKey(TKey key)
        {
            return IndexOfKey(key) > -1;
        }

        public Boolean Remove(TKey key)
        {
            Int32 indexOfKey = IndexOfKey(key);

            if (indexOfKey > -1)
            {
                // RemoveAt shifts the later entries down, so their relative order is kept.
                _InternalCollection.RemoveAt(indexOfKey);
            }

            return indexOfKey > -1;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            Int32 indexOfKey = IndexOfKey(key);
            // A missing key yields default(TValue) and false.
            value = indexOfKey > -1 ? _InternalCollection[indexOfKey].Value : default(TValue);
            return indexOfKey > -1;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // The list is enumerated directly, so changing the dictionary during enumeration trips
            // List<T>'s version check.
            return _InternalCollection.GetEnumerator();
        }

        /// <summary>
        /// Returns the first matching index, or -1 when there is none; for example, keys [a, b, c]
        /// looked up with b give 1.
        /// </summary>
        private Int32 IndexOfKey(TKey key)
        {
            Int32 indexOfKey = -1;

            if (_Comparer != null)
            {
                for (Int32 index = 0; index < _InternalCollection.Count; index++)
                {
                    if (_Comparer.Equals(_InternalCollection[index].Key, key))
                    {
                        indexOfKey = index;
                        break;
                    }
                }
            }
            else
            {
                for (Int32 index = 0; index < _InternalCollection.Count; index++)
                {
                    if (Object.Equals(_InternalCollection[index].Key, key))
                    {
                        indexOfKey = index;
                        break;
                    }
                }
            }

            return indexOfKey;
        }

        #endregion

        #region Properties

        public ICollection<TKey> Keys
        {
            // Returns an array snapshot, so later changes are not reflected, and adding to it
            // throws because arrays are fixed size.
            get { return _InternalCollection.Select(x => x.Key).ToArray(); }
        }

        public ICollection<TValue> Values
        {
            get { return _InternalCollection.Select(x => x.Value).ToArray(); }
        }

        public TValue this[TKey key]
        {
            get
            {
                Int32 indexOfKey = IndexOfKey(key);

                if (indexOfKey < 0)
                {
                    // A missing key throws InvalidOperationException.
                    throw new InvalidOperationException();
                }

                return _InternalCollection[indexOfKey].Value;
            }

            set
            {
                Int32 indexOfKey = IndexOfKey(key);

                if (indexOfKey > -1)
                {
                    // The stored key and its position are kept; with a case-insensitive comparer,
                    // setting "A" over a stored "a" leaves the key as "a".
                    _InternalCollection[indexOfKey] = new KeyValuePair<TKey, TValue>(_InternalCollection[indexOfKey].Key, value);
                }
                else
                {
                    // New keys are appended at the end.
                    this.Add(key, value);
                }
            }
        }

        public Int32 Count { get { return _InternalCollection.Count; } }

        public Boolean IsReadOnly { get { return false; } }

        #endregion
    }
}
