using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Fonts
{
    /// <summary>
    /// <para>Dictionary that can get value based on closest <typeparamref name="TKey"/>.</para>
    /// </summary>
    /// <typeparam name="TKey">Type of key, must be IComparable.</typeparam>
    /// <typeparam name="TValue">Type of value</typeparam>
    internal class ClosestMatchDictionary<TKey, TValue> : IDictionary<TKey, TValue> where TKey : IComparable<TKey>, IEquatable<TKey>
    {
        private readonly TKey _MinValue;
        private readonly TKey _MaxValue;
        private readonly Func<TKey, TKey, TKey> _GetMidPointDelegate;
        private Dictionary<TKey, TValue> _InternalDictionary;
        private Dictionary<RangeBase<TKey>, TKey> _RangeToKeyLookup;
        #region Utility

        /// <summary>
        /// Returns the stored version of the range lookup, building this if it doesn't exist.
        /// </summary>
        private Dictionary<RangeBase<TKey>, TKey> RangeToKeyLookup
        {
            get
            {
                if (_RangeToKeyLookup == null)
                {
                    // The lookup is built lazily and cached. Add, Remove and Clear set it to null
                    // so the next read rebuilds it from the current keys.
                    _RangeToKeyLookup = BuildRangeToKeyLookup(_InternalDictionary.Keys, _MinValue, _MaxValue, _GetMidPointDelegate);
                }

                return _RangeToKeyLookup;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance with the supplied defaults.
        /// </summary>
        /// <param name="minValue">Minumum value allowable for a key, when getting closets matches will never return a key further down than this value.</param>
        /// <param name="maxValue">Maximum value allowable for a key, when getting closets matches will never return a key further up than this value.</param>
        /// <param name="getMidPointDelegate">Delegate that, given two keys, will return the mid point between these keys.</param>
        public ClosestMatchDictionary(TKey minValue, TKey maxValue, Func<TKey, TKey, TKey> getMidPointDelegate)
        {
            _MinValue = minValue;
            _MaxValue = maxValue;
            _GetMidPointDelegate = getMidPointDelegate;
            _InternalDictionary = new Dictionary<TKey, TValue>();
        }

        #endregion

        #region Set Implementation

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _InternalDictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            OnClear();
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            // Contains needs an exact key and value match against stored pairs. It does not use
            // the closest-match lookup the indexer uses.
            return ((ICollection<KeyValuePair<TKey, TValue>>)_InternalDictionary).Contains(item);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)_InternalDictionary).CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            // Only the key of the pair is used, so an entry is removed even if its stored value
            // differs from item.Value.
            return Remove(item.Key);
        }

        public int Count
        {
            get
            {
                return _InternalDictionary.Count;
            }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #endregion Set Implementation

        #region IDictionary Implementation

        public bool ContainsKey(TKey key)
        {
            // ContainsKey is an exact check, so it can return false for a key the indexer would
            // still resolve.
            return _InternalDictionary.ContainsKey(key);
        }

        public void Add(TKey key, TValue value)
        {
            OnAdd(key, value);
        }

        public bool Remove(TKey key)
        {
            return OnRemove(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return OnTryGetValue(key, out value);
        }

        public TValue this[TKey key]
        {
            get
            {
                // Unlike a normal dictionary, any key inside the min/max span finds the value of
                // the nearest stored key. It throws only when nothing is stored or no range
                // matches.
                return OnGetValue(key);
            }
            set
            {
                OnSetValue(key, value);
            }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                return _InternalDictionary.Keys;
            }
        }

        public ICollection<TValue> Values
        {
            get
            {
                return _InternalDictionary.Values;
            }
        }

        #endregion

        #region Implementation

        private bool OnTryGetValue(TKey key, out TValue value)
        {
            bool result;
            TKey actualKey;
            if (TryGetActualKey(key, out actualKey))
            {
                value = _InternalDictionary[actualKey];
                result = true;
            }
            else
            {
                value = default(TValue);
                result = false;
            }

            return result;
        }

        private bool TryGetActualKey(TKey key, out TKey result)
        {
            bool success = false;
            result = default(TKey);

            // No stored range contains the key when no keys are stored, or when the key lies
            // outside the min and max given to the constructor; the call then reports failure.
            KeyValuePair<RangeBase<TKey>, TKey> entry;
            if (RangeToKeyLookup.TryGetFirst(x => x.Key.Contains(key), out entry))
            {
                result = entry.Value;
                success = true;
            }

            return success;
        }

        private TValue OnGetValue(TKey key)
        {
            TKey actualKey;
            if (!TryGetActualKey(key, out actualKey))
            {
                throw new InvalidOperationException(string.Format("Unable to locate item matching \"{0}\"", key));
            }

            return _InternalDictionary[actualKey];
        }

        private void OnSetValue(TKey key, TValue value)
        {
            TKey actualKey;
            if( !TryGetActualKey(key, out actualKey))
            {
                throw new InvalidOperationException(string.Format("Unable to locate item matching \"{0}\"", key));
            }
            
            // The value is stored under the closest existing key, never under the key passed in.
            // The set of keys is therefore unchanged, and the cached lookup stays valid.
            _InternalDictionary[actualKey] = value;
        }

        private void OnAdd(TKey key, TValue value)
        {
            _InternalDictionary.Add(key, value);
            // The cached ranges are now stale because the new key splits an existing range.
            _RangeToKeyLookup = null;
        }

        private bool OnRemove(TKey key)
        {
            bool result = false;
            if (_InternalDictionary.Remove(key))
            {
                // The lookup is dropped only when a key was actually removed, so removing a
                // missing key keeps the cached ranges.
                _RangeToKeyLookup = null;
                result = true;
            }

            return result;
        }

        private void OnClear()
        {
            _InternalDictionary.Clear();
            _RangeToKeyLookup = null;
        }

        #endregion

        #region Static Utility Methods

        /// <summary>
        /// Each sorted key owns one contiguous range. The first starts at minValue and the last
        /// ends at maxValue, and each midpoint is shared as the boundary of two neighbouring
        /// ranges.
        /// </summary>
        private static Dictionary<RangeBase<TKey>, TKey> BuildRangeToKeyLookup(IEnumerable<TKey> keys, TKey minValue, TKey maxValue, Func<TKey, TKey, TKey> getMidPointDelegate)
        {
            Dictionary<RangeBase<TKey>, TKey> result = new Dictionary<RangeBase<TKey>, TKey>();

            // Keys are sorted so that each range ends at the midpoint between neighbouring keys.
            // For example, keys 8, 10 and 14 with a min of 0 and a max of 100 give the ranges 0–9,
            // 9–12 and 12–100.
            TKey[] orderedList = keys.OrderBy( x => x).ToArray();

            // Skip if empty.
            if (orderedList.Length > 0)
            {
                // Track the previous range max value so we can work our way from).
                TKey previousRangeMax = minValue;

                // The loop stops one short of the end because every range except the last needs
                // the next key to find its upper bound.
                for(int x = 0; x < orderedList.Length -1; x++)
                {
                    TKey rangeMax = getMidPointDelegate(orderedList[x], orderedList[x+1]);

                    result.Add(new RangeBase<TKey>(previousRangeMax, rangeMax), orderedList[x]);
                    previousRangeMax = rangeMax;
                }

                // The last key covers the range from the previous range max up to the max value.
                result.Add(new RangeBase<TKey>(previousRangeMax, maxValue), orderedList[orderedList.Length-1]);
            }

            return result;
        }

        #endregion
    }
}
