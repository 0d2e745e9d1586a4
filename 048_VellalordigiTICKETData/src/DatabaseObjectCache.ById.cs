/*
 * Holds database objects keyed by integer id, and builds the dictionary lazily from a source
 * sequence handed to Load. Load only stores the sequence and optional filter and then raises
 * Loaded and CollectionChanged. The dictionary is built by GetItemsById when ItemsById is first
 * read through the OnDemand wrapper. Clear swaps in a fresh wrapper and raises a Reset
 * notification. Reading Count, Keys, the indexer or the enumerator before any Load throws
 * InvalidOperationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data
{
    internal class DatabaseObjectCache<TValue> : IDatabaseObjectCache<TValue>
        where TValue : IDatabaseObject
    {
        /// <summary>
        /// Wraps GetItemsById, so the dictionary is only built when something reads ItemsById.
        /// </summary>
        private OnDemand<IDictionary<int, TValue>> _ItemsById;
        /// <summary>
        /// Source sequence waiting to be built into the dictionary; it is non-null only between
        /// Load and the first read.
        /// </summary>
        private IEnumerable<TValue> _DeferredItems;
        /// <summary>
        /// Optional filter applied during the build; null keeps every item.
        /// </summary>
        private Func<TValue, bool> _DeferredPredicate;

        protected IDictionary<int, TValue> ItemsById {
            get { return _ItemsById.Value;}
        }

        protected DatabaseObjectCache()
        {
            _ItemsById = new OnDemand<IDictionary<int, TValue>>(GetItemsById);
        }

        public event EventHandler Loaded;

        public int Count
        {
            get { return ItemsById.Count; }
        }
               
        public TValue this[int id]
        {
            get {
                var result = default(TValue);
                // Ids of zero or below return default(TValue) without a lookup, so they never
                // throw even before loading; a positive id that is missing does throw.
                if (id > 0)
                {
                    if (!ItemsById.TryGetValue(id, out result)) throw new InvalidOperationException(string.Format("Unable to lookup value \"{0}\" in \"{1}\"", id, typeof(TValue).Name));
                }
                return result;
            }
        }

        public ICollection<int> Keys
        {
            get { return ItemsById.Keys; }
        }

        bool IDatabaseObjectCache.TryGetValue(int id, out IDatabaseObject value)
        {
            TValue val;
            if (TryGetValue(id, out val))
            {
                value = val;
                return true;
            }

            value = null;
            return false;
        }

        public bool ContainsKey(int id)
        {
            return ItemsById.ContainsKey(id);
        }

        IDatabaseObject IDatabaseObjectCache.this[int id]
        {
            get { return this[id]; }
        }

        public bool IsLoaded
        {
            // Stays true after the build even though _DeferredItems is then null, because the
            // wrapper's value is known by that point.
            get { return _ItemsById.ValueKnown || _DeferredItems != null; }
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            return ItemsById.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        void IDatabaseObjectCache.Load(IEnumerable items)
        {
            Load(items.Cast<TValue>());
        }

        public virtual void Clear()
        {
            // An empty cache raises no Reset notification.
            if (!IsLoaded) return;

            // No need to load anything now, it's gone
            _ItemsById = new OnDemand<IDictionary<int, TValue>>(GetItemsById);

            _DeferredItems = null;
            _DeferredPredicate = null;

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool TryGetValue(int id, out TValue value)
        {
            return ItemsById.TryGetValue(id, out value);
        }

        public virtual void Load(IEnumerable<TValue> items)
        {
            Load(items, null);
        }

        private IDictionary<int, TValue> GetItemsById()
        {
            // Reached only when ItemsById is read with no pending source, i.e. before Load or
            // after Clear.
            if (_DeferredItems == null) throw new InvalidOperationException(string.Format(@"Tried to lookup ""{0}"" before cache was loaded", typeof(TValue).Name));

            var result = LoadDeferred(_DeferredItems, _DeferredPredicate);
            // The source is dropped after one pass, so it is enumerated once per Load.
            _DeferredItems = null;
            _DeferredPredicate = null;

            return result;
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
        {
            if (CollectionChanged != null) CollectionChanged(this, eventArgs);
        }

        private void OnLoaded()
        {
            if (Loaded != null) Loaded(this, EventArgs.Empty);
        }

        private void Load(IEnumerable<TValue> items, Func<TValue, bool> loadPredicate)
        {
            // We can never copy a cache without losing at least *some* information
            // - for example, the  Issue.Totals collection is always ephemeral.
            // Therefore we expect callers to clear the cache, even if it's just
            // to set the enumerable source and predicate func that we'll use
            // in the GetItemsById method
            if (IsLoaded) Clear();

            // Nothing is enumerated here; a loaded cache has already been cleared above, so
            // handlers see Reset before Loaded and Add.
            _DeferredItems = items;
            _DeferredPredicate = loadPredicate;

            // Loaded fires before the dictionary exists, so a handler that reads the cache
            // triggers the build.
            OnLoaded();

            // This will raise the OnCollectionChanged event, but WPF doesn't handle
            // lazily loaded collections
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, new OnDemandList(() => ItemsById.Values.ToList()), 0));     
        }

        /// <summary>
        /// Returns an empty, unloaded cache that needs Load before any lookup.
        /// </summary>
        public static IDatabaseObjectCache<TValue> Create()
        {
            return new DatabaseObjectCache<TValue>();
        }

        private static IDictionary<int, TValue> LoadDeferred(IEnumerable<TValue> items, Func<TValue, bool> loadPredicate)
        {
            var result = new Dictionary<int, TValue>();

            foreach (var item in items)
            {
                if (loadPredicate == null || loadPredicate(item))
                {
                    // A null primary key is stored under key 0, which the indexer never looks up.
                    // Two items with the same key make Dictionary.Add throw ArgumentException, and
                    // that failure surfaces on the first read of ItemsById.
                    result.Add(item.PrimaryKeyValue == null ? 0 : (int)item.PrimaryKeyValue, item);
                }
            }

            return result;
        }
    }
}
