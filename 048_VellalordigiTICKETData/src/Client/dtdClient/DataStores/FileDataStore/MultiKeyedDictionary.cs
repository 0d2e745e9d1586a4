/*
 * Holds triples that can be looked up by either of two keys, and each key must be unique on its
 * own. A list of tuples keeps the pairing of both keys with the value and serves enumeration,
 * Count and Keys. Two dictionaries built with the supplied comparers serve lookups. Add and Remove
 * update all three together, and removal by key finds the tuple by a linear scan of the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.DataStores.FileDataStore
{
    internal class MultiKeyedDictionary<TKey1, TKey2, TValue> : ICollection<Tuple<TKey1, TKey2, TValue>>
    {
        private readonly IEqualityComparer<TKey1> _Comparer1;
        private readonly IEqualityComparer<TKey2> _Comparer2;

        /// <summary>
        /// Holds the only record of which first key belongs with which second key; the dictionaries
        /// alone cannot pair them.
        /// </summary>
        private List<Tuple<TKey1, TKey2, TValue>> _Items;
        private IDictionary<TKey1, TValue> _Dictionary1;
        private IDictionary<TKey2, TValue> _Dictionary2;

        protected readonly object SyncRoot = new object();

        public TValue this[TKey1 key]
        {
            get
            {
                return _Dictionary1[key];
            }
        }

        public TValue this[TKey2 key]
        {
            get
            {
                return _Dictionary2[key];
            }
        }

        public IEnumerable<KeyValuePair<TKey1, TKey2>> Keys
        {
            get
            {
                return _Items
                    .Select(x => new KeyValuePair<TKey1, TKey2>(x.Item1, x.Item2));
            }
        }
        public IEnumerable<TValue> Values
        {
            get
            {
                // Values are enumerated in the first dictionary's order, which need not match the
                // list's insertion order.
                return _Dictionary1.Values;
            }
        }

        public MultiKeyedDictionary(IEqualityComparer<TKey1> comparer1, IEqualityComparer<TKey2> comparer2)
        {
            _Comparer1 = comparer1;
            _Comparer2 = comparer2;

            _Items = new List<Tuple<TKey1, TKey2, TValue>>();
            _Dictionary1 = new Dictionary<TKey1, TValue>(comparer1);
            _Dictionary2 = new Dictionary<TKey2, TValue>(comparer2);
        }

        void ICollection<Tuple<TKey1, TKey2, TValue>>.Add(Tuple<TKey1, TKey2, TValue> item)
        {
            Add(item);
        }

        public void Clear()
        {
            _Items.Clear();
            _Dictionary1.Clear();
            _Dictionary2.Clear();
        }

        bool ICollection<Tuple<TKey1, TKey2, TValue>>.Contains(Tuple<TKey1, TKey2, TValue> item)
        {
            // Tuple equality compares all three items with their default equality, not with the
            // comparers given to the constructor.
            return _Items.Contains(item);
        }

        void ICollection<Tuple<TKey1, TKey2, TValue>>.CopyTo(Tuple<TKey1, TKey2, TValue>[] array, int arrayIndex)
        {
            _Items.CopyTo(array, arrayIndex);
        }

        bool ICollection<Tuple<TKey1, TKey2, TValue>>.Remove(Tuple<TKey1, TKey2, TValue> item)
        {
            return Remove(item);
        }

        public int Count
        {
            get
            {
                return _Items.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public IEnumerator<Tuple<TKey1, TKey2, TValue>> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool ContainsKey(TKey1 key)
        {
            return _Dictionary1.ContainsKey(key);
        }

        public bool ContainsKey(TKey2 key)
        {
            return _Dictionary2.ContainsKey(key);
        }

        public void Add(TKey1 key1, TKey2 key2, TValue value)
        {
            Add(new Tuple<TKey1, TKey2, TValue>(key1, key2, value));
        }

        public bool Remove(TKey1 key)
        {
            var res = false;
            Tuple<TKey1, TKey2, TValue> item;
            // The scan uses the same comparer as the dictionary, so it finds the tuple the
            // dictionary knows under this key. Unique keys mean there is at most one match.
            if (_Items.TryGetFirst(x => _Comparer1.Equals(x.Item1, key), out item))
            {
                res = Remove(item);
            }
            return res;
        }

        public bool Remove(TKey2 key)
        {
            var res = false;
            Tuple<TKey1, TKey2, TValue> item;
            if (_Items.TryGetFirst(x => _Comparer2.Equals(x.Item2, key), out item))
            {
                res = Remove(item);
            }
            return res;
        }

        public bool TryGetValue(TKey1 key, out TValue value)
        {
            return _Dictionary1.TryGetValue(key, out value);
        }

        public bool TryGetValue(TKey2 key, out TValue value)
        {
            return _Dictionary2.TryGetValue(key, out value);
        }

        private void Add(Tuple<TKey1, TKey2, TValue> item)
        {
            // A duplicate first key makes Add throw before any collection changes.
            _Dictionary1.Add(item.Item1, item.Item3);
            _Dictionary2.Add(item.Item2, item.Item3);
            _Items.Add(item);
        }

        private bool Remove(Tuple<TKey1, TKey2, TValue> item)
        {
            var res = false;
            if (_Items.Remove(item))
            {
                res = true;
                // After the tuple leaves the list, both keys must still be in their dictionaries;
                // if either is missing, the collections were out of step and this throws. Because
                // of short-circuiting, a failed first removal skips the second.
                if (!_Dictionary1.Remove(item.Item1) || !_Dictionary2.Remove(item.Item2))
                {
                    throw new System.InvalidOperationException("Error removing item from dictionary");
                }
            }
            return res;
        }
    }
}
