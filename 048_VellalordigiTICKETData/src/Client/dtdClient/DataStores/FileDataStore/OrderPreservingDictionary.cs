/*
 * Dictionary whose enumeration, Keys and Values follow insertion order. Each key/value pair lives
 * in one Entry object that is shared by a List, which gives the order, and a Dictionary keyed by
 * Entry, which gives hashed lookup. The Dictionary compares entries by key alone. Lookups build a
 * key-only probe Entry to find the stored one. Because both structures hold the same instance,
 * setting a value through the indexer changes it in place and keeps its position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore
{
    internal class OrderPreservingDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Hashes and compares Entry objects by key only, so a probe holding just the key matches
        /// the stored entry whatever its value.
        /// </summary>
        private class EntryComparer : IEqualityComparer<Entry>
        {
            private readonly IEqualityComparer<TKey> _Comparer;

            public EntryComparer(IEqualityComparer<TKey> comparer)
            {
                _Comparer = comparer;
            }

            public bool Equals(Entry x, Entry y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (y is null) return false;

                return _Comparer.Equals(x.Key, y.Key);
            }

            public int GetHashCode(Entry obj)
            {
                return _Comparer.GetHashCode(obj.Key);
            }
        }

        private class Entry
        {
            public TKey Key;
            public TValue Value;

            /// <summary>
            /// Used only by CreateLookupEntry; Value keeps its default because probes are never
            /// stored.
            /// </summary>
            private Entry(TKey key)
            {
                Key = key;
            }

            public Entry(TKey key, TValue value)
            {
                Key = key;
                Value = value;
            }

            public KeyValuePair<TKey, TValue> ToKeyValuePair()
            {
                return new KeyValuePair<TKey, TValue>(Key, Value);
            }

            public static Entry CreateLookupEntry(TKey key)
            {
                return new Entry(key);
            }
        }

        /// <summary>
        /// Walks the owner's list by index on each MoveNext with no snapshot, so Current shows the
        /// list as it is at that moment.
        /// </summary>
        private class OrderPreservingEnumerator : IEnumerator<KeyValuePair<TKey, TValue>>
        {
            private int _Index = -1;
            private OrderPreservingDictionary<TKey, TValue> _Owner;

            public OrderPreservingEnumerator(OrderPreservingDictionary<TKey, TValue> owner)
            {
                _Owner = owner;
            }

            public void Dispose()
            {
                // After Dispose, MoveNext and Reset throw ObjectDisposedException.
                _Owner = null;
            }

            public bool MoveNext()
            {
                if (_Owner == null)
                {
                    throw new ObjectDisposedException("EntryEnumerator");
                }

                bool result = false;

                // With three entries, _Index moves -1, 0, 1, 2; the next call finds 2 is not less
                // than 2 and returns false, leaving Current on the last pair.
                if (_Index < _Owner._InternalCollection.Count - 1)
                {
                    _Index++;
                    Current = _Owner._InternalCollection[_Index].ToKeyValuePair();
                    result = true;
                }

                return result;
            }

            public void Reset()
            {
                if (_Owner == null)
                {
                    throw new ObjectDisposedException("EntryEnumerator");
                }

                // Puts the index back before the first entry, so the next MoveNext yields the
                // first pair again.
                _Index = -1;
            }

            public KeyValuePair<TKey, TValue> Current { get; private set; }

            object IEnumerator.Current => Current;
        }

        private IList<Entry> _InternalCollection;
        private IDictionary<Entry, Entry> _InternalDictionary;

        public OrderPreservingDictionary() : this(EqualityComparer<TKey>.Default)
        { }

        public OrderPreservingDictionary(IEqualityComparer<TKey> comparer)
        {
            // A caller-supplied comparer controls key equality, for example a case-insensitive
            // string comparer.
            _InternalDictionary = new Dictionary<Entry, Entry>(new EntryComparer(comparer));
            _InternalCollection = new List<Entry>();
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return new OrderPreservingEnumerator(this);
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
            _InternalDictionary.Clear();
            _InternalCollection.Clear();
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            // True only when the key is found and the stored value matches under static
            // object.Equals, so null values compare without throwing.
            return this.TryGetEntry(item.Key, item.Value, out _);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Builds a temporary array in insertion order; Array.CopyTo throws if the target is
            // too short from arrayIndex.
            _InternalCollection.Select(x => x.ToKeyValuePair()).ToArray().CopyTo(array, arrayIndex);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            bool result = false;
            if (this.TryGetEntry(item.Key, item.Value, out Entry entry))
            {
                // List Remove finds this exact Entry instance (no Equals override) by a linear
                // scan, so removal is O(n).
                _InternalCollection.Remove(entry);
                _InternalDictionary.Remove(entry);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Read from the hashed dictionary, which holds one entry per distinct key.
        /// </summary>
        public int Count => _InternalDictionary.Count;

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly => false;

        public bool ContainsKey(TKey key)
        {
            return this.TryGetEntry(key, out Entry _);
        }

        public void Add(TKey key, TValue value)
        {
            Entry entry = new Entry(key, value);
            _InternalCollection.Add(entry);
            // A key that already exists makes the inner Dictionary.Add throw ArgumentException.
            _InternalDictionary.Add(entry, entry);
        }

        public bool Remove(TKey key)
        {
            bool result = false;
            if (this.TryGetEntry(key, out Entry entry))
            {
                _InternalCollection.Remove(entry);
                _InternalDictionary.Remove(entry);
                result = true;
            }

            return result;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            bool result;
            if (this.TryGetEntry(key, out Entry entry))
            {
                value = entry.Value;
                result = true;
            }
            else
            {
                value = default;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Unlike the standard Dictionary, the setter does not add new keys: both get and set throw
        /// InvalidOperationException for a missing key.
        /// </summary>
        public TValue this[TKey key]
        {
            get => this.Get(key);
            set => this.Set(key, value);
        }

        /// <summary>
        /// Returns a new array each time, in insertion order, so later changes to the dictionary do
        /// not show in it.
        /// </summary>
        public ICollection<TKey> Keys => (from x in _InternalCollection select x.Key).ToArray();

        public ICollection<TValue> Values => (from x in _InternalCollection select x.Value).ToArray();

        private bool TryGetEntry(TKey key, out Entry result)
        {
            return _InternalDictionary.TryGetValue(Entry.CreateLookupEntry(key), out result);
        }

        private bool TryGetEntry(TKey key, TValue value, out Entry result)
        {
            // The key lookup must succeed first, so result.Value is read only when an entry
            // exists.
            return _InternalDictionary.TryGetValue(Entry.CreateLookupEntry(key), out result) && Equals(value, result.Value);
        }

        private TValue Get(TKey key)
        {
            if (!TryGetEntry(key, out Entry entry))
            {
                throw new InvalidOperationException("Dictionary does not contain key");
            }

            return entry.Value;
        }

        private void Set(TKey key, TValue value)
        {
            if(!TryGetEntry(key, out Entry entry))
            {
                throw new InvalidOperationException("Dictionary does not contain key");
            }

            // The change is in place, so the entry keeps its position in the list.
            entry.Value = value;
        }
    }
}
