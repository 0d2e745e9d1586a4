/*
 * Exposes a filtered, ordered and projected view of the lookup objects in DatabaseObjectCache,
 * built on first enumeration and rebuilt whenever the filter or comparer changes.
 * EnsureInternalCollection composes Where, OrderBy and Select over the cache under a lock and
 * stores the result in an OnDemandList, which GetEnumerator then serves. RefreshCollection drops
 * that list through OnClearCollection, rebuilds it, and raises Reset and Add notifications so
 * observers can resynchronise. Select and Where return new, independent collections that start
 * from the current filter and comparer rather than changing this one. The single-parameter
 * subclass fixes the projection to the lookup object itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections.OnDemand;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting
{
    public class LookupObjectCollection<TLookup, TItem> : LookupObjectCollectionBase<TLookup>, IEnumerable<TItem>
        where TLookup : IDataFrameworkBase
    {
        #region Private Fields

        /// <summary>
        /// Optional ordering applied after filtering; null keeps the cache's own enumeration order.
        /// </summary>
        private IComparer<TLookup> _Comparer;
        private Func<TLookup, bool> _Filter;
        private OnDemandList<TItem> _InternalCollection;
        /// <summary>
        /// Guards building and clearing of _InternalCollection so that concurrent first reads
        /// create it only once.
        /// </summary>
        private object _SyncRoot = new object();
        private Func<TLookup, TItem> _ValueSelector;

        #endregion

        #region Public Constructors

        public LookupObjectCollection([CanBeNull] Func<TLookup, bool> filter, [NotNull] Func<TLookup, TItem> valueSelector) : this(filter, null, valueSelector)
        {    
        }

        public LookupObjectCollection([CanBeNull] Func<TLookup, bool> filter, [CanBeNull] IComparer<TLookup> comparer, [NotNull] Func<TLookup, TItem> valueSelector)
        {
            if (valueSelector == null) throw new ArgumentNullException("valueSelector");

            _Filter = filter;
            _Comparer = comparer;
            _ValueSelector = valueSelector;
        }

        #endregion

        #region Public Properties

        public IComparer<TLookup> Comparer
        {
            get { return _Comparer; }
            set
            {
                // Compared with object Equals, so assigning the same or an equal comparer causes
                // no rebuild and no notifications.
                if (!Equals(_Comparer, value))
                {
                    _Comparer = value;
                    RefreshCollection();
                }
            }
        }

        public Func<TLookup, bool> Filter
        {
            get { return _Filter; }
            set
            {
                // Delegate inequality compares target and method, so reassigning the same delegate
                // does not rebuild the list.
                if (_Filter != value)
                {
                    _Filter = value;
                    RefreshCollection();
                }
            }
        }

        #endregion

        #region Private Properties

        private IEnumerable<TItem> InternalCollection
        {
            get
            {
                EnsureInternalCollection();
                return _InternalCollection;
            }
        }

        #endregion

        #region Public Methods

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public IEnumerator<TItem> GetEnumerator()
        {
            return InternalCollection.GetEnumerator();
        }
        #endregion

        #region Private Methods
        private void EnsureInternalCollection()
        {
            // Double-checked: the outer test skips the lock once the list exists, and the inner
            // test stops a thread that waited on the lock from building a second list.
            if (_InternalCollection == null)
            {
                lock (_SyncRoot)
                {
                    if (_InternalCollection == null)
                    {
                        IEnumerable<TLookup> lookupReference = DatabaseObjectCache;
                        if (_Filter != null) lookupReference = lookupReference.Where(_Filter);
                        // Ordering follows filtering, so the comparer only sees items the filter
                        // kept; OrderBy keeps the cache order among items the comparer reports as
                        // equal.
                        if (_Comparer != null) lookupReference = lookupReference.OrderBy(x => x, _Comparer);
                        _InternalCollection = new OnDemandList<TItem>(lookupReference.Select(_ValueSelector));
                    }
                }
            }
        }
        protected override void OnClearCollection()
        {
            // No Reset is raised for an empty list, so clearing an empty collection is
            // silent.
            if (_InternalCollection != null)
            {
                // Count is read before the reference is dropped, because afterwards there is no
                // list left to ask.
                bool hadItems = _InternalCollection.Count > 0;
                _InternalCollection = null;
                if (hadItems) OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void RefreshCollection()
        {
            lock (_SyncRoot)
            {
                // Clearing and rebuilding under one lock means another thread's
                // EnsureInternalCollection cannot slip in between them and build its own list.
                OnClearCollection();
                EnsureInternalCollection();
            }

            if (_InternalCollection.Count > 0)
            {
                // A snapshot array gives the Add event the full new contents; for example, a
                // filter change leaving three items raises Reset if the old list had items, then
                // one Add carrying those three items from index 0.
                IList args = _InternalCollection.ToArray();

                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, args, 0));
            }
        }
        #endregion
        #region Public Methods
        public LookupObjectCollection<TLookup, TItem2> Select<TItem2>([NotNull] Func<TLookup, TItem2> lookupSelector)
        {
            // The new collection keeps this filter and comparer but projects with lookupSelector;
            // it has its own list and notifications, so later changes here do not reach it.
            return new LookupObjectCollection<TLookup, TItem2>(_Filter, _Comparer, lookupSelector);
        }

        public LookupObjectCollection<TLookup, TItem> Where([CanBeNull] Func<TLookup, bool> filter)
        {
            // With no existing filter the argument is used as given, so Where(null) on an
            // unfiltered collection yields an unfiltered copy.
            Func<TLookup, bool> filterFunc = _Filter != null ? _Filter.And(filter) : filter;

            return new LookupObjectCollection<TLookup, TItem>(filterFunc, _Comparer, _ValueSelector);
        }
        #endregion
    }

    public class LookupObjectCollection<TLookup> : LookupObjectCollection<TLookup, TLookup>
        where TLookup : IDataFrameworkBase
    {
        #region Private Methods

        /// <summary>
        /// Projection that returns each lookup object unchanged, so items and lookups are the same
        /// objects.
        /// </summary>
        private static TLookup IdentitySelector(TLookup value)
        {
            return value;
        }

        #endregion

        #region Public Constructors

        public LookupObjectCollection() : this(null, (IComparer<TLookup>)null)
        {
        }

        public LookupObjectCollection([CanBeNull] Func<TLookup, bool> filter) : this(filter, (IComparer<TLookup>)null)
        {
        }

        public LookupObjectCollection([CanBeNull] Func<TLookup, bool> filter, [CanBeNull] IComparer<TLookup> comparer) : base(filter, comparer, IdentitySelector)
        {
        }
        public LookupObjectCollection<TLookup> Where([NotNull] Func<TLookup, bool> filter)
        {
            // Unlike the two-parameter Where, a null filter is rejected here.
            if (filter == null) throw new ArgumentNullException("filter");

            
            Func<TLookup, bool> filterFunc = Filter != null ? Filter.And(filter) : filter;

            return new LookupObjectCollection<TLookup>(filterFunc, Comparer);
        }
        #endregion
    }
}
