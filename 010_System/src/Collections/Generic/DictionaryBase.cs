/*
 * Wraps an IDictionary<TKey, TValue> that is built only when first needed. The constructors just
 * store the comparer, capacity and seed items. The first member that touches InternalDictionary
 * hands them to the virtual GetInitialValue, which by default creates a Dictionary and copies the
 * seed items in. Every public and explicit interface member then forwards to that inner
 * dictionary. Add, Clear, Remove, TryGetValue, the indexer, GetEnumerator and CopyTo are virtual
 * hooks. Because creation waits for first use, a bad capacity or duplicate seed keys raise their
 * exception at that first access, not in the constructor.
 */
namespace System.Collections.Generic
{
    /// <summary>
    /// Derived classes pick a constructor to pass seed data and may override GetInitialValue to
    /// supply a different backing dictionary.
    /// </summary>
    public abstract class DictionaryBase<TKey, TValue> : IDictionary<TKey, TValue>
    {
        IDictionary<TKey, TValue> _InternalDictionary;
        /// <summary>
        /// Every member goes through this getter, so the inner dictionary exists before any
        /// forwarding call; _InternalDictionary is null only until that first access succeeds.
        /// </summary>
        IDictionary<TKey, TValue> InternalDictionary { get { this.EnsureInternalDictionary(); return this._InternalDictionary; } }
        /// <summary>
        /// Nullable so that "no capacity given" is distinct from a capacity of zero;
        /// GetInitialValue chooses the Dictionary constructor by HasValue.
        /// </summary>
        Nullable<Int32> _RawCapacity;
        IEqualityComparer<TKey> _RawComparer;
        /// <summary>
        /// Kept by reference and read only at first access, so changes made to the source
        /// dictionary before then are included in the copy.
        /// </summary>
        IDictionary<TKey, TValue> _RawItems;

        protected DictionaryBase()
        {
        }
        protected DictionaryBase(IEqualityComparer<TKey> comparer)
        {
            this._RawComparer = comparer;
        }
        protected DictionaryBase(IDictionary<TKey, TValue> items)
            : this()
        {
            this._RawItems = items;
        }
        protected DictionaryBase(IDictionary<TKey, TValue> items, IEqualityComparer<TKey> comparer)
            : this(comparer)
        {
            this._RawItems = items;
        }
        protected DictionaryBase(Int32 capacity)
        {
            this._RawCapacity = capacity;
        }
        protected DictionaryBase(Int32 capacity, IEqualityComparer<TKey> comparer)
            : this(comparer)
        {
            this._RawCapacity = capacity;
        }

        public Int32 Count { get { return this.InternalDictionary.Count; } }
        Boolean ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly { get { return this.InternalDictionary.IsReadOnly; } }
        /// <summary>
        /// Pair adds go through the virtual Add(key, value), so an override of Add also sees them.
        /// </summary>
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            this.Add(item.Key, item.Value);
        }
        public virtual void Clear()
        {
            this.InternalDictionary.Clear();
        }
        /// <summary>
        /// Goes straight to the inner dictionary, matching on key and value, with no virtual hook
        /// in between.
        /// </summary>
        Boolean ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            return this.InternalDictionary.Contains(item);
        }
        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, Int32 arrayIndex)
        {
            this.CopyTo(array, arrayIndex);
        }
        /// <summary>
        /// Routes to the protected virtual Remove(pair) near the end of the class, not to
        /// Remove(key).
        /// </summary>
        Boolean ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            return this.Remove(item);
        }
        public ICollection<TKey> Keys { get { return this.InternalDictionary.Keys; } }
        public ICollection<TValue> Values { get { return this.InternalDictionary.Values; } }
        /// <summary>
        /// The setter writes straight to the inner dictionary and does not pass through Add, so
        /// overriding Add alone does not catch assignments made through the indexer.
        /// </summary>
        public virtual TValue this[TKey key]
        {
            get { return this.InternalDictionary[key]; }
            set { this.InternalDictionary[key] = value; }
        }
        public virtual void Add(TKey key, TValue value)
        {
            this.InternalDictionary.Add(key, value);
        }
        public Boolean ContainsKey(TKey key)
        {
            return this.InternalDictionary.ContainsKey(key);
        }
        public virtual Boolean Remove(TKey key)
        {
            return this.InternalDictionary.Remove(key);
        }
        public virtual Boolean TryGetValue(TKey key, out TValue value)
        {
            return this.InternalDictionary.TryGetValue(key, out value);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        public virtual IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return this.InternalDictionary.GetEnumerator();
        }

        protected virtual void CopyTo(KeyValuePair<TKey, TValue>[] array, Int32 arrayIndex)
        {
            this.InternalDictionary.CopyTo(array, arrayIndex);
        }
        private void EnsureInternalDictionary()
        {
            // Each raw field is read and cleared before the call, which drops the reference to the
            // seed items; later accesses find _InternalDictionary set and skip this block.
            if (this._InternalDictionary == null)
            {
                var items = this._RawItems;
                this._RawItems = null;

                var comparer = this._RawComparer;
                this._RawComparer = null;

                var capacity = this._RawCapacity;
                this._RawCapacity = null;

                // Deferring this virtual call to first access means an override runs after the
                // derived constructor has set its own fields. If it throws, the raw fields are
                // already cleared, so the next access builds an empty dictionary.
                this._InternalDictionary = this.GetInitialValue(items, capacity, comparer);
            }
        }
        /// <summary>
        /// Arguments arrive as given to the constructor: a null capacity when none was passed, a
        /// null comparer for the default key comparer, and null items for an empty start.
        /// </summary>
        protected virtual IDictionary<TKey, TValue> GetInitialValue(IDictionary<TKey, TValue> items, Nullable<Int32> capacity, IEqualityComparer<TKey> comparer)
        {
            var result = default(IDictionary<TKey, TValue>);
            if (capacity.HasValue)
            {
                // A negative capacity makes the Dictionary constructor throw
                // ArgumentOutOfRangeException here, on first access.
                result = comparer != null ? new Dictionary<TKey, TValue>(capacity.Value, comparer) : new Dictionary<TKey, TValue>(capacity.Value);
            }
            else
            {
                result = comparer != null ? new Dictionary<TKey, TValue>(comparer) : new Dictionary<TKey, TValue>();
            }

            if (items != null)
            {
                // Add throws ArgumentException on a key already present under the chosen comparer.
                // For example, seed keys "a" and "A" with StringComparer.OrdinalIgnoreCase fail on
                // the second one.
                foreach (var item in items)
                {
                    result.Add(item.Key, item.Value);
                }
            }

            return result;
        }
        /// <summary>
        /// For the default Dictionary this removes only when both key and value match the stored
        /// entry; it is reached through the explicit ICollection Remove.
        /// </summary>
        protected virtual Boolean Remove(KeyValuePair<TKey, TValue> item)
        {
            return this.InternalDictionary.Remove(item);
        }
    }
}
