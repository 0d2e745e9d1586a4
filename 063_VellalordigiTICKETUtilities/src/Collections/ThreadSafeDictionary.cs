using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    /// <summary>
    /// Dictionary that is thread safe.  To prevent possible performance issues in scenarios where there are high concurrency, this class implements the same methods as the System.Collections.Concurrent.ConcurrentDictionary class.
    /// </summary>
    /// <remarks>
    /// Writes can happen while enumeration is in process.  This is because the enumerator implementation makes a copy of the data before starting the enumeration.
    /// </remarks>
    public class ThreadSafeDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Every member reads or writes this dictionary only while holding SyncRoot, so it must
        /// never be handed out or replaced.
        /// </summary>
        private Dictionary<TKey, TValue> _InternalDictionary;
        public object SyncRoot { get; private set; }

        public ThreadSafeDictionary()
        {
            _InternalDictionary = new Dictionary<TKey, TValue>();
            // SyncRoot is the inner dictionary's own lock object, made public so callers can lock
            // it themselves and make several calls one atomic step.
            this.SyncRoot = ((ICollection)_InternalDictionary).SyncRoot;
        }

        public ThreadSafeDictionary(IEqualityComparer<TKey> comparer)
        {
            _InternalDictionary = new Dictionary<TKey, TValue>(comparer);
            this.SyncRoot = ((ICollection)_InternalDictionary).SyncRoot;
        }

        // "Snapshot" copy of the entire dictionary to prevent deadlocks, safe to modify during enumeration
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // The copy is taken under the lock and enumerated outside it, so writes made during
            // the loop never reach the enumerator and the loop sees the state at the moment of the
            // call.
            lock (this.SyncRoot)
            {
                return _InternalDictionary.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            // Add takes the same lock again; Monitor locks are re-entrant on one thread, so the
            // nested lock does not block.
            lock (this.SyncRoot)
            {
                this.Add(item.Key, item.Value);
            }
        }

        public void Clear()
        {
            lock (this.SyncRoot)
            {
                _InternalDictionary.Clear();
            }
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            lock (this.SyncRoot)
            {
                return _InternalDictionary.Contains(item);
            }
        }

        /// <summary>
        /// The target array must have room from arrayIndex for Count items; the count is fixed
        /// while the lock is held.
        /// </summary>
        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            lock (this.SyncRoot)
            {
                ((ICollection<KeyValuePair<TKey, TValue>>)_InternalDictionary).CopyTo(array, arrayIndex);
            }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            lock (this.SyncRoot)
            {
                // Removes only when both key and value match the stored pair.
                return ((ICollection<KeyValuePair<TKey, TValue>>)_InternalDictionary).Remove(item);
            }
        }

        public int Count
        {
            get
            {
                lock (this.SyncRoot)
                {
                    return _InternalDictionary.Count;
                }
            }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
        {
            get
            {
                lock (this.SyncRoot)
                {
                    return ((ICollection<KeyValuePair<TKey, TValue>>)_InternalDictionary).IsReadOnly;
                }
            }
        }


        public bool ContainsKey(TKey key)
        {
            lock (this.SyncRoot)
            {
                return _InternalDictionary.ContainsKey(key);
            }
        }

        public void Add(TKey key, TValue value)
        {
            lock (this.SyncRoot)
            {
                _InternalDictionary.Add(key, value);
            }
        }

        public bool Remove(TKey key)
        {
            lock (this.SyncRoot)
            {
                return _InternalDictionary.Remove(key);
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (this.SyncRoot)
            {
                return _InternalDictionary.TryGetValue(key, out value);
            }
        }

        /// <summary>
        /// Reading a missing key throws KeyNotFoundException; setting a key adds it or overwrites
        /// it.
        /// </summary>
        public TValue this[TKey key]
        {
            get
            {
                lock (this.SyncRoot)
                {
                    return _InternalDictionary[key];
                }
            }
            set
            {
                lock (this.SyncRoot)
                {
                    _InternalDictionary[key] = value;
                }
            }
        }

        public ICollection<TKey> Keys
        {
            get
            {
                lock (this.SyncRoot)
                {
                    // Keys and Values return read-only copies taken under the lock, so later
                    // changes to the dictionary do not show in them.
                    return new ReadOnlyCollection<TKey>(_InternalDictionary.Keys.ToArray());
                }
            }
        }

        public ICollection<TValue> Values
        {
            get
            {
                lock (this.SyncRoot)
                {
                    return new ReadOnlyCollection<TValue>(_InternalDictionary.Values.ToArray());
                }
            }
        }

        /// <summary>
        /// Returns the value associated with the specified key if it exists in the dictionary. If the key does not exist in the dictionary, then the value returned by createValueDelegate is added to the dictionary and then returned.
        /// </summary>
        public TValue GetOrAdd(TKey key, Func<TKey, TValue> createValueDelegate)
        {
            if (createValueDelegate == null)
            {
                throw new ArgumentNullException("createValueDelegate");
            }

            TValue val;
            // The delegate runs while the lock is held, so other threads using this dictionary
            // wait until it returns; it is called at most once per call and only when the key is
            // missing.
            lock (this.SyncRoot)
            {
                if (!_InternalDictionary.TryGetValue(key, out val))
                {
                    val = createValueDelegate(key);
                    // Cannot throw for a duplicate key because the lookup and the add share one
                    // lock.
                    _InternalDictionary.Add(key, val);
                }
            }
            return val;
        }

        /// <summary>
        /// Returns the value associated with the specified key if it exists in the dictionary. If the key does not exist in the dictionary, then the value is added to the dictionary and then returned.
        /// </summary>
        public TValue GetOrAdd(TKey key, TValue value)
        {
            // The given value is stored only when the key is absent; otherwise the existing value
            // is returned and the argument is discarded.
            TValue val;

            lock (this.SyncRoot)
            {
                if (!_InternalDictionary.TryGetValue(key, out val))
                {
                    val = value;
                    _InternalDictionary.Add(key, val);
                }
            }
            return val;
        }

        /// <summary>
        /// Adds a key/value pair to the dictionary if the key does not exist. If the key exists, the value is updated by using the specified createUpdateValueDelegate.
        /// </summary>
        /// <param name="createAddValueDelegate">createAddValueDelegate must not be null.</param>
        /// <param name="createUpdateValueDelegate">createUpdateValueDelegate must not be null.</param>
        public TValue AddOrUpdate(TKey key, Func<TKey, TValue> createAddValueDelegate, Func<TKey, TValue, TValue> createUpdateValueDelegate)
        {
            if (createAddValueDelegate == null)
            {
                throw new ArgumentNullException("createAddValueDelegate");
            }

            if (createUpdateValueDelegate == null)
            {
                throw new ArgumentNullException("createUpdateValueDelegate");
            }

            TValue val;
            // The lookup and the write happen under one lock, so no other thread can add or remove
            // the key between them. Both delegates run inside the lock.
            lock (this.SyncRoot)
            {
                TValue oldVal;
                if (!_InternalDictionary.TryGetValue(key, out oldVal))
                {
                    val = createAddValueDelegate(key);
                    _InternalDictionary.Add(key, val);

                }
                else
                {
                    val = createUpdateValueDelegate(key, oldVal);
                    // Returns the value now stored. For example, with key "a" at 2 and an update
                    // delegate that adds 1, the call stores and returns 3.
                    this._InternalDictionary[key] = val;
                }
            }
            return val;
        }

        /// <summary>
        /// Adds a key/value pair to the dictionary if the key does not already exist. If the key exists, the value is updated by using the specified createUpdateValueDelegate.
        /// </summary>
        /// <param name="createUpdateValueDelegate">createUpdateValueDelegate must not be null.</param>
        public TValue AddOrUpdate(TKey key, TValue addValue, Func<TKey, TValue, TValue> createUpdateValueDelegate)
        {
            if (createUpdateValueDelegate == null)
            {
                throw new ArgumentNullException("createUpdateValueDelegate");
            }

            TValue val;
            lock (this.SyncRoot)
            {
                TValue oldVal;
                // addValue is stored as given when the key is absent; the update delegate is not
                // called in that case.
                if (!_InternalDictionary.TryGetValue(key, out oldVal))
                {
                    val = addValue;
                    _InternalDictionary.Add(key, val);

                }
                else
                {
                    val = createUpdateValueDelegate(key, oldVal);
                    this._InternalDictionary[key] = val;
                }
            }
            return val;
        }



        /// <summary>
        /// Attempts to add the specified key and value to the dictionary.
        /// </summary>
        /// <returns>
        /// true if the key/value pair was added to the dictionary successfully;
        /// false if the key already exists, 
        /// </returns>
        public bool TryAdd(TKey key, TValue value)
        {
            bool result = false;
            lock (this.SyncRoot)
            {
                // A duplicate key makes this return false rather than throw as Add does.
                if (!_InternalDictionary.ContainsKey(key))
                {
                    result = true;
                    _InternalDictionary.Add(key, value);
                }
            }
            return result;
        }

        /// <summary>
        /// Attempts to remove and return the  value that has the specified key from the dictionary.
        /// </summary>
        public bool TryRemove(TKey key, out TValue value)
        {
            bool result;
            lock (this.SyncRoot)
            {
                // When the key is missing, value comes back as the type's default and the result
                // is false.
                if (_InternalDictionary.TryGetValue(key, out value))
                {
                    result = _InternalDictionary.Remove(key);
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Compares the existing value for the specified key with a specified value, and if they are equal, updates the key with a third value.
        /// </summary>
        public bool TryUpdate(TKey key, TValue newValue, TValue comparisonValue)
        {
            bool result;
            lock (this.SyncRoot)
            {
                TValue existingValue;
                // Values are compared with Object.Equals, not the key comparer, so two nulls count
                // as equal and boxed value types compare by value.
                if ((_InternalDictionary.TryGetValue(key, out existingValue))
                    && System.Object.Equals(existingValue, comparisonValue))
                {
                    _InternalDictionary[key] = newValue;
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }
    }
}
