/*
 * Exposes the lookup objects in the base class's DatabaseObjectCache as a read-only dictionary
 * that is built lazily on first access. EnsureInternalDictionary filters the cache, optionally
 * sorts it, and then projects each object to a key and an element. Every dictionary member reads
 * through InternalDictionary, so the dictionary is built once and then reused. Changing Filter or
 * Comparer, or calling RefreshCollection, throws the dictionary away, rebuilds it and raises Reset
 * and then Add change notifications. A shared lock keeps builds and rebuilds from overlapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    public class LookupObjectDictionary<TLookup, TKey, TElement> : LookupObjectCollectionBase<TLookup>, IReadOnlyDictionary<TKey, TElement>
        where TLookup : IDataFrameworkBase
    {
        // Fields
        [CanBeNull] private IComparer<TLookup> _Comparer;
        [NotNull] private Func<TLookup, TElement> _ElementSelector;
        [CanBeNull] private Func<TLookup, bool> _Filter;
        /// <summary>
        /// Volatile so that the unlocked null check in EnsureInternalDictionary sees a dictionary
        /// published by another thread; null means not built yet.
        /// </summary>
        private volatile IDictionary<TKey, TElement> _InternalDictionary;
        [CanBeNull] private readonly IEqualityComparer<TKey> _KeyComparer;
        [NotNull] private readonly Func<TLookup, TKey> _KeySelector;
        private readonly object _SyncRoot = new object();

        // Properties
        [CanBeNull] public IComparer<TLookup> Comparer
        {
            get { return _Comparer; }
            set
            {
                // The static Equals is true for the same reference or a matching Equals override,
                // so assigning an equal comparer skips the rebuild.
                if (!Equals(_Comparer, value))
                {
                    _Comparer = value;
                    RefreshCollection();
                }
            }
        }

        [CanBeNull] public Func<TLookup, bool> Filter
        {
            get { return _Filter; }
            set
            {
                // Delegates with the same method and target compare equal, so assigning such a
                // delegate does not trigger a rebuild.
                if (_Filter != value)
                {
                    _Filter = value;
                    RefreshCollection();
                }
            }
        }

        private IDictionary<TKey, TElement> InternalDictionary
        {
            get
            {
                // The dictionary is built on first read, so every member below reflects the
                // current filter and comparer.
                EnsureInternalDictionary();
                return _InternalDictionary;
            }
        }

        // Constructors
        public LookupObjectDictionary([CanBeNull] Func<TLookup, bool> filter, [NotNull] Func<TLookup, TKey> keySelector, [NotNull] Func<TLookup, TElement> elementSelector)
            : this(filter, keySelector, elementSelector, null, null)
        {
        }

        public LookupObjectDictionary([CanBeNull] Func<TLookup, bool> filter, [NotNull] Func<TLookup, TKey> keySelector, Func<TLookup, TElement> elementSelector, IEqualityComparer<TKey> keyComparer)
            : this(filter, keySelector, elementSelector, keyComparer, null)
        {
        }

        public LookupObjectDictionary([CanBeNull] Func<TLookup, bool> filter, [NotNull] Func<TLookup, TKey> keySelector, [NotNull] Func<TLookup, TElement> elementSelector, IEqualityComparer<TKey> keyComparer, [CanBeNull] IComparer<TLookup> comparer)
        {
            // Only the selectors are checked. A null filter means no filtering, a null key
            // comparer means default key equality, and a null comparer means no sorting.
            if (keySelector == null) throw new ArgumentNullException("keySelector");
            if (elementSelector == null) throw new ArgumentNullException("elementSelector");


            _Filter = filter;
            _KeySelector = keySelector;
            _ElementSelector = elementSelector;
            _KeyComparer = keyComparer;
            _Comparer = comparer;
        }

        // Methods
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<KeyValuePair<TKey, TElement>> GetEnumerator()
        {
            return InternalDictionary.GetEnumerator();
        }

        // Properties
        public int Count
        {
            get { return InternalDictionary.Count; }
        }

        public IEnumerable<TKey> Keys
        {
            get { return InternalDictionary.Keys; }
        }

        public IEnumerable<TElement> Values
        {
            get { return InternalDictionary.Values; }
        }

        public TElement this[TKey key]
        {
            // A missing key throws KeyNotFoundException from the underlying dictionary;
            // TryGetValue returns false instead.
            get { return InternalDictionary[key]; }
        }
        public bool ContainsKey(TKey key)
        {
            return InternalDictionary.ContainsKey(key);
        }


        public bool TryGetValue(TKey key, out TElement value)
        {
            return InternalDictionary.TryGetValue(key, out value);
        }

        // Methods
        private void EnsureInternalDictionary()
        {
            // Double-checked locking: the outer test skips the lock once the dictionary is built,
            // and the inner test stops two threads that both saw null from building it twice.
            if (_InternalDictionary == null)
            {
                lock (_SyncRoot)
                {
                    if (_InternalDictionary == null)
                    {
                        IEnumerable<TLookup> temp = DatabaseObjectCache;
                        if (_Filter != null)
                        {
                            temp = temp.Where(x => _Filter(x));
                        }

                        if (_Comparer != null)
                        {
                            temp = temp.OrderBy(x => x, _Comparer);
                        }

                        // ToDictionary throws ArgumentException when two objects that pass the
                        // filter give equal keys under _KeyComparer, or under default equality
                        // when it is null. For example, keys 1, 2, 2 fail, while keys 1, 2, 3 give
                        // three entries. The filter and the selectors run here, inside the lock.
                        _InternalDictionary = temp.ToDictionary(x => _KeySelector(x), y => _ElementSelector(y), _KeyComparer);
                    }
                }
            }
        }

        protected override void OnClearCollection()
        {
            if (_InternalDictionary != null)
            {
                // Reset is raised only if the discarded dictionary had entries, so clearing an
                // empty or unbuilt dictionary raises no event.
                bool hadItems = _InternalDictionary.Count > 0;
                _InternalDictionary = null;
                if (hadItems)
                {
                    OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
                }
            }
        }

        protected override void RefreshCollection()
        {
            lock (_SyncRoot)
            {
                // Clearing and rebuilding share one lock, so no other thread can build from the
                // old state between the two steps.
                OnClearCollection();
                EnsureInternalDictionary();
            }
            // Notifications are raised outside the lock. For example, if three objects with
            // distinct keys pass the filter, a Reset (when the old dictionary had entries) is
            // followed by one Add that carries all three pairs starting at index 0.
            if (_InternalDictionary.Count > 0)
            {
                var addedPairs = _InternalDictionary.ToArray();
                OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Add, addedPairs, 0));
            }
        }


    }

    /// <summary>
    /// A variant whose elements are the lookup objects themselves, passed through an identity
    /// selector and keyed by keySelector.
    /// </summary>
    public class LookupObjectDictionary<TKey, TLookup> : LookupObjectDictionary<TLookup, TKey, TLookup>
        where TLookup : IDataFrameworkBase
    {
        public LookupObjectDictionary([CanBeNull] Func<TLookup, bool> filter, [NotNull] Func<TLookup, TKey> keySelector)
            : base(filter, keySelector, x => x)
        {
        }

        public LookupObjectDictionary([CanBeNull] Func<TLookup, bool> filter, [NotNull] Func<TLookup, TKey> keySelector, [CanBeNull] IEqualityComparer<TKey> keyComparer)
            : base(filter, keySelector, x => x, keyComparer)
        {
        }

        public LookupObjectDictionary([CanBeNull] Func<TLookup, bool> filter, [NotNull] Func<TLookup, TKey> keySelector, [CanBeNull] IEqualityComparer<TKey> keyComparer, [CanBeNull] IComparer<TLookup> comparer)
            : base(filter, keySelector, x => x, keyComparer, comparer)
        {
        }
    }
}
