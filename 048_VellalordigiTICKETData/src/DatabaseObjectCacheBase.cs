/*
 * Keeps an in-memory, lazily loaded list of database objects of one type and, in the keyed
 * subclass, a dictionary over their primary keys. The first read of the items, the count or the
 * last check date blocks while LoadThen runs SelectItemsThen with anonymous credentials. OnLoaded
 * parks the loaded items in _TempItems, and the next access moves them into the live list. Add and
 * Remove keep the list in comparer order when a comparer is given and raise CollectionChanged,
 * which can be paused and buffered. The keyed subclass rebuilds its dictionary after changes and
 * applies server change sets by removing, re-adding and saving items.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;


namespace Vellalor.digiTICKET.Data
{
    /// <preliminary/>
    /// <summary>
    /// abstract base class for a collection of <seealso cref="IDatabaseObject"/>.
    /// </summary>
    /// <typeparam name="TLookup"></typeparam>
    public abstract class DatabaseObjectCacheBase<TLookup> : IDatabaseObjectCache<TLookup>
        where TLookup : IDatabaseObject
    {
        #region Properties

        /// <summary>
        /// Optional ordering. When null, items stay in insertion order and Remove falls back to a
        /// linear IndexOf.
        /// </summary>
        protected IComparer<TLookup> Comparer { get; private set; }

        /// <summary>
        /// Every read goes through EnsureItems, so touching the list, including Count and
        /// enumeration, can start a blocking load from the database.
        /// </summary>
        private IList<TLookup> Items
        {
            get
            {
                EnsureItems(ref _Items);
                return _Items;
            }
        }

        /// <summary>
        /// Reading this forces a load first, so the getter starts a synchronous select on an
        /// unloaded cache; the setter only stores the value.
        /// </summary>
        protected DateTime? LastCheckDate 
        {
            get
            {
                EnsureLoaded();
                return _LastCheckDate; 
            }
            set
            {
                _LastCheckDate = value;
            }
        }

        #endregion


        #region Members

        /// <summary>
        /// Set by OnLoaded only for a load without error, and reset by ClearItems. EnsureLoaded
        /// checks it to decide whether to query.
        /// </summary>
        private bool _IsLoaded;
        private IList<TLookup> _Items;
        private DateTime? _LastCheckDate;
        /// <summary>
        /// Taken only in ClearItems, around the recheck and null-out of _Items.
        /// </summary>
        private readonly object _SyncRoot = new object();

        #endregion


        #region Construction

        /// <summary>
        /// DataAccess starts as a fresh instance from the factory and stays settable, so it can be
        /// replaced before the first load.
        /// </summary>
        protected DatabaseObjectCacheBase([CanBeNull] IComparer<TLookup> comparer)
        {
            Comparer = comparer;
            DataAccess = Data.DataAccess.Create();
        }

        #endregion


        #region Methods

        /// <summary>
        /// With a comparer, the index BinaryInsert returns is the one reported in the Add event.
        /// Without one, the item is appended at Count, and reading Count on an unloaded cache loads
        /// it first.
        /// </summary>
        protected void Add(TLookup value)
        {
            int index;

            if (Comparer != null)
            {
                index = Items.BinaryInsert(value, Comparer, false);
            }
            else
            {
                index = Count;
                Items.Insert(index, value);
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                                                                     value, index));
        }

        /// <summary>
        /// Marks the cache unloaded first, so the next access reloads unless OnLoaded has already
        /// parked items in _TempItems. Reset is raised only when the discarded list held at least
        /// one item, and it is raised outside the lock.
        /// </summary>
        protected virtual void ClearItems()
        {
            _IsLoaded = false;
            bool reset;

            if (_Items != null)
            {
                lock (_SyncRoot)
                {
                    // Rechecked under the lock because another thread may have nulled the list
                    // after the outer check.
                    reset = _Items != null && _Items.Count > 0;
                    _Items = null;
                }

                if (reset)
                {
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        /// <summary>
        /// A null list is filled by loading and then adopting the items OnLoaded left in
        /// _TempItems. The handoff field is cleared so the same list is not adopted twice, and if
        /// no temp items were set the list stays null.
        /// </summary>
        protected virtual void EnsureItems(ref IList<TLookup> items)
        {
            if (items == null)
            {
                EnsureLoaded();

                if (_TempItems != null)
                {
                    items = _TempItems;
                    _TempItems = null;
                }
            }
        }

        /// <summary>
        /// Turns the callback-based LoadThen into a blocking call. LoadThen's success or failure
        /// wrapper sets the manual-reset handle, and a failure captured in error is rethrown on the
        /// calling thread after the handle is disposed.
        /// </summary>
        protected virtual void EnsureLoaded()
        {
            if (!_IsLoaded)
            {
                Exception error = null;
                WaitHandle waitHandle = new WaitHandleProvider().GetItem(EventResetMode.ManualReset, false);

                try
                {
                    // Implicit loads always use anonymous credentials. An empty success action is
                    // enough because OnLoaded has stored the items before the handle is set.
                    LoadThen(ApplicationCredentialsProvider.Anonymous, waitHandle,
                             onSuccess: () => { },
                             onFailure: err => error = err);

                    waitHandle.WaitOne();
                }
                finally
                {
                    if (waitHandle != null)
                    {
                        waitHandle.Dispose();
                    }
                }

                if (error != null)
                {
                    throw error;
                }
            }
        }

        /// <summary>
        /// Fills the cache from items already in memory, with no database call, through the same
        /// OnLoaded path a select uses.
        /// </summary>
        public virtual void Load([NotNull] IEnumerable<TLookup> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            OnLoaded(items, null);
        }

        /// <summary>
        /// Passes the buffered events through Merge and raises each result in turn.
        /// </summary>
        protected void OnCollectionChanged(IEnumerable<NotifyCollectionChangedEventArgs> changes)
        {
            foreach (var change in changes.Merge())
            {
                OnCollectionChanged(change);
            }
        }

        /// <summary>
        /// While paused, events are queued instead of raised. Overrides run their own logic before
        /// calling this, so state tied to the items is reset even while events are held.
        /// </summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_PauseCollectionChangedCount > 0)
            {
                _PausedCollectionChangedEventArgs.Add(e);
                return;
            }

            var handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Items are copied once so the sequence is not enumerated twice. The copy waits in
        /// _TempItems while Clear drops the old list. Example: reloading a loaded cache with three
        /// new items raises Reset if the old list had items, then one Add of the three at index 0,
        /// then Loaded. A first load raises only Loaded, and a failed load raises no Add or Loaded.
        /// </summary>
        protected virtual void OnLoaded(IEnumerable<TLookup> items, Exception error)
        {
            bool wasLoaded = IsLoaded;
            List<TLookup> temp = null;

            if (items != null)
            {
                temp = items.ToList();
                _TempItems = temp;
            }
            
            Clear();

            // A failure leaves the cache unloaded, so the next access tries to load again.
            _IsLoaded = error == null;
            if (wasLoaded && IsLoaded && temp != null)
            {
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, temp, 0));
            }

            // Caches that depend on this one (court date rules on courts) refresh after a load.
            var loaded = Loaded;
            if (IsLoaded && loaded != null)
            {
                loaded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised after the cache has loaded its items.
        /// </summary>
        public event EventHandler Loaded;

        /// <summary>
        /// Calls nest. Events stay queued until each pause is matched by ResumeCollectionChanged.
        /// </summary>
        protected void PauseCollectionChanged()
        {
            Interlocked.Increment(ref _PauseCollectionChangedCount);
        }

        /// <summary>
        /// The index is found before removing so the Remove event can report where the item was.
        /// With a comparer the search is binary, so the list must still be in comparer order.
        /// Returns false and raises nothing when the item is not found.
        /// </summary>
        protected bool Remove(TLookup value)
        {
            var result = false;
            var index = (Comparer != null ? Items.BinaryIndexOf(value, Comparer) : Items.IndexOf(value));
            if (index > -1 && Items.Remove(value))
            {
                result = true;

                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove,
                                                                         value, index));
            }

            return result;
        }

        /// <summary>
        /// Only the call that brings the count back to zero flushes. The queue is swapped for a
        /// fresh list before raising, so a handler that pauses again starts a new queue.
        /// </summary>
        protected void ResumeCollectionChanged()
        {
            if (Interlocked.Decrement(ref _PauseCollectionChangedCount) == 0)
            {
                var e = _PausedCollectionChangedEventArgs;
                _PausedCollectionChangedEventArgs = new List<NotifyCollectionChangedEventArgs>();
                OnCollectionChanged(e);
            }
        }

        /// <summary>
        /// When LoadTemplate is a LookupGroup, one group named after ObjectType is selected, with
        /// ObjectType passed as the type to load with it. The first returned group supplies both
        /// LastCheckDate and the items, and no group gives an empty cache. Any other template is
        /// selected directly as the item query.
        /// </summary>
        protected virtual void SelectItemsThen([NotNull] IApplicationCredentials credentials,
                                               WaitHandle waitHandle,
                                               [NotNull] Action<IEnumerable<TLookup>> onSuccess,
                                               [NotNull] Action<Exception> onFailure)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }

            if (onSuccess == null)
            {
                throw new ArgumentNullException("onSuccess");
            }

            if (onFailure == null)
            {
                throw new ArgumentNullException("onFailure");
            }

            var loadTemplate = LoadTemplate;
            if (loadTemplate is LookupGroup)
            {
                var template = new LookupGroup { Name = ObjectType.Name };

                Action<IEnumerable<LookupGroup>> action = lookupGroups =>
                {
                    IEnumerable<TLookup> items = null;
                    Exception error = null;

                    // Errors while reading the group go to onFailure instead of escaping into the
                    // select completion.
                    try
                    {
                        LookupGroup lookupGroup;
                        if (lookupGroups.TryGetFirst(out lookupGroup))
                        {
                            LastCheckDate = lookupGroup.LastCheckDate;
                            items = lookupGroup.Cast<TLookup>();
                        }
                        else
                        {
                            items = Enumerable.Empty<TLookup>();
                        }
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }

                    if (error != null)
                    {
                        onFailure(error);
                    }
                    else
                    {
                        onSuccess(items);
                    }
                };

                // The context is subscribed to SelectCompleted before SelectAsync starts, so a
                // listener is attached before any completion can be raised.
                var selectContext = new SelectContext<LookupGroup>(waitHandle, action, onFailure);
                DataAccess.SelectCompleted += selectContext.OnEvent;
                DataAccess.SelectAsync(credentials, template.AsEnumerable<LookupGroup>(), new[] { ObjectType });
            }
            else
            {
                var selectContext = new SelectContext<TLookup>(waitHandle, onSuccess, onFailure);
                DataAccess.SelectCompleted += selectContext.OnEvent;
                DataAccess.SelectAsync(credentials, loadTemplate.AsEnumerable<IDatabaseObject>(), new Type[0]);
            }
        }

        #endregion


        #region IDatabaseObjectCache<TLookup> Members

        /// <summary>
        /// Gets the number of elements contained in the cache.
        /// </summary>
        public int Count
        {
            // Goes through Items, so counting an unloaded cache loads it.
            get { return Items.Count; }
        }
        
        /// <summary>
        /// Used for the asynchronous selects and saves here. TryResolveChangeSet's server query
        /// goes through the static Data.DataAccess.Select instead.
        /// </summary>
        public IDataAccess DataAccess { get; set; }

        /// <summary>
        /// Gets a value indicating whether the cache has been initially populated.
        /// </summary>
        /// <value><c>true</c> if the cache has been initially populated; otherwise, <c>false</c>.</value>
        public virtual bool IsLoaded
        {
            get { return _IsLoaded; }
        }

        public void Clear()
        {
            ClearItems();
        }

        /// <summary>
        /// Loads cache asynchronously from database.
        /// </summary>
        /// <param name="credentials">The credentials.</param>
        /// <param name="waitHandle">The wait handle.</param>
        /// <param name="onSuccess">The on success.</param>
        /// <param name="onFailure">The on failure.</param>
        /// <exception cref="System.ArgumentNullException">
        /// credentials
        /// or
        /// onSuccess
        /// or
        /// onFailure
        /// </exception>
        public virtual void LoadThen(IApplicationCredentials credentials,
                                     WaitHandle waitHandle,
                                     Action onSuccess,
                                     Action<Exception> onFailure)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }

            if (onSuccess == null)
            {
                throw new ArgumentNullException("onSuccess");
            }

            if (onFailure == null)
            {
                throw new ArgumentNullException("onFailure");
            }

            // The wrappers fix the order. On success the cache is filled before the caller's
            // callback runs, and the wait handle is set last so a waiter sees the finished state.
            // On failure the caller's callback runs first, then OnLoaded clears the cache, then
            // the handle is set.
            Action<IEnumerable<TLookup>> success = items =>
            {
                OnLoaded(items, null);
                onSuccess();

                if (waitHandle != null)
                {
                    waitHandle.Set();
                }
            };

            Action<Exception> failure = error =>
            {
                onFailure(error);
                OnLoaded(null, error);

                if (waitHandle != null)
                {
                    waitHandle.Set();
                }
            };

            try
            {
                // A null handle is passed down because the wrappers above do the signalling. A
                // synchronous exception from starting the select takes the same failure path, so a
                // waiting EnsureLoaded is still released.
                SelectItemsThen(credentials, null, success, failure);
            }
            catch (Exception ex)
            {
                failure(ex);
            }
        }

        #endregion


        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<TLookup> GetEnumerator()
        {
            // Loads the cache if needed, then walks the live list directly.
            return Items.GetEnumerator();
        }

        #endregion


        #region INotifyCollectionChanged Members

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion

        #region IDatabaseObjectCache Members

        public abstract Type ObjectType { get; }
        /// <summary>
        /// Decides the query shape in SelectItemsThen. The keyed subclass casts it to LookupGroup
        /// when saving changes or checking existence.
        /// </summary>
        protected abstract IDatabaseObject LoadTemplate { get; }
        protected abstract TypeConverter KeyConverter { get; }

        #endregion
        #region _TempItems

        /// <summary>
        /// Holds freshly loaded items between OnLoaded and the next EnsureItems call.
        /// </summary>
        private IList<TLookup> _TempItems;

        #endregion

        #region _PausedCollectionChangedEventArgs

        /// <summary>
        /// Events queued while paused. On resume the list is replaced, not cleared.
        /// </summary>
        private IList<NotifyCollectionChangedEventArgs> _PausedCollectionChangedEventArgs = new List<NotifyCollectionChangedEventArgs>();

        #endregion
        #region _PauseCollectionChangedCount

        /// <summary>
        /// Pause depth, changed only through Interlocked.
        /// </summary>
        private int _PauseCollectionChangedCount;

        #endregion
    }

    /// <preliminary/>
    /// <summary>
    /// abstract base class for a cache of <seealso cref="IDatabaseObject"/>
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TLookup"></typeparam>
    public abstract class DatabaseObjectCacheBase<TKey, TLookup> : DatabaseObjectCacheBase<TLookup>, 
                                                                   IDatabaseObjectCache<TKey, TLookup>
        where TLookup : IDatabaseObject
    {
        #region Properties

        /// <summary>
        /// Built on first access and discarded on every collection change or clear, so lookups
        /// after a change rebuild it from the current list.
        /// </summary>
        protected IReadOnlyDictionary<TKey, TLookup> ItemsDictionary
        {
            get
            {
                EnsureItemsDictionary();
                return _ItemsDictionary;
            }
        }

        /// <summary>
        /// When null, keys compare with the default equality for TKey, both in the dictionary and
        /// when matching change-set keys.
        /// </summary>
        protected IEqualityComparer<TKey> KeyComparer { get; private set; }

        protected override TypeConverter KeyConverter
        {
            get
            {
                // Read once from the primary-key column metadata of ObjectType and cached.
                // TryResolveChangeSet uses it to turn removed-key strings into TKey.
                EnsureKeyConverter();
                return _KeyConverter;
            }
        }

        #endregion

        #region Construction

        protected DatabaseObjectCacheBase([CanBeNull] IComparer<TLookup> comparer,
                                          [CanBeNull] IEqualityComparer<TKey> keyComparer)
            : base(comparer)
        {
            KeyComparer = keyComparer;
        }

        #endregion

        #region IDatabaseObjectCache<TKey,TLookup> Members

        public IEnumerable<TKey> Keys
        {
            get
            {
                return ItemsDictionary.Keys;
            }
        }

        public TLookup this[TKey key]
        {
            get
            {
                // A default key, such as 0 for int or null for a reference type, returns
                // default(TLookup) without a lookup. Any other missing key throws
                // InvalidOperationException naming the key and the item type.
                var value = default(TLookup);

                if (!Equals(key, default(TKey)))
                {
                    if (!ItemsDictionary.TryGetValue(key, out value))
                    {
                        throw new InvalidOperationException(
                            String.Format("Unable to lookup value '{0}' in '{1}'", key, typeof (TLookup).Name));
                    }
                }

                return value;
            }
        }

        public bool ContainsKey(TKey key)
        {
            return ItemsDictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey primaryKey, out TLookup value)
        {
            return ItemsDictionary.TryGetValue(primaryKey, out value);
        }

        #endregion
        
        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Methods

        protected override void ClearItems()
        {
            // The dictionary is dropped before the base clears the list, so no key map outlives
            // its items.
            _ItemsDictionary = null;

            base.ClearItems();
        }

        private void EnsureItemsDictionary()
        {
            if (_ItemsDictionary == null)
            {
                // Each PrimaryKeyValue is cast to TKey, so a key of another type makes the cast
                // throw, and ToDictionary throws when two items share a key. Enumerating this
                // loads the cache if needed.
                _ItemsDictionary = KeyComparer == null
                                       ? this.ToDictionary(x => (TKey) x.PrimaryKeyValue).AsReadOnly()
                                       : this.ToDictionary(x => (TKey)x.PrimaryKeyValue, KeyComparer).AsReadOnly();
            }
        }

        private void EnsureKeyConverter()
        {
            if (_KeyConverter == null)
            {
                _KeyConverter = Table.GetPrimaryKeyColumnProperty(ObjectType).TypeConverter;
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // The dictionary is dropped even while events are paused, so lookups during
            // TryResolveChangeSet see each Remove and Add at once.
            _ItemsDictionary = null;

            base.OnCollectionChanged(e);
        }

        /// <summary>
        /// Applies a server change set under one pause in three steps. It deletes by key,
        /// re-fetches items modified since LastCheckDate and replaces them, then saves the whole
        /// list back as the LookupGroup with the new check time if anything changed. Returns
        /// whether any local item changed; a null change set returns false and touches nothing.
        /// </summary>
        protected bool TryResolveChangeSet([NotNull] IApplicationCredentials credentials,
                                           IChangeSet changeSet, IDatabaseObject serverTemplate)
        {
            var hasLocalChanges = false;

            Func<string, TKey> convertFrom = x => (TKey) KeyConverter.ConvertFromInvariantString(x);

            if (changeSet != null)
            {
                PauseCollectionChanged();

                try
                {
                    // Removed keys arrive as invariant strings. All are converted before any
                    // removal, so one bad string throws before the list is touched, and keys not
                    // in the cache are skipped.
                    if (changeSet.Removes != null && changeSet.Removes.TryGetAny(out IEnumerable<string> results))
                    {
                        var deletedKeys = results.Select(convertFrom).ToList();
                        foreach (var key in deletedKeys)
                        {
                            // Matching is a linear scan over every item's key, not a dictionary
                            // lookup.
                            if (this.TryGetFirst(x => (KeyComparer ?? EqualityComparer<TKey>.Default).Equals(key, (TKey)x.PrimaryKeyValue), out TLookup lookup))
                            {
                                Remove(lookup);
                                hasLocalChanges = true;
                            }
                        }
                    }

                    if (changeSet.HasUpdates)
                    {
                        // Reading LastCheckDate loads the cache if needed. Without a date the
                        // query runs unfiltered and refetches everything the template matches.
                        if (LastCheckDate.HasValue)
                        {
                            ((IDatabaseSelectable)serverTemplate).AddModifiedDateNewerThanFilter(LastCheckDate.Value);
                        }

                        foreach (TLookup result in Data.DataAccess.Select(credentials, serverTemplate.AsEnumerable<IDatabaseObject>(), new Type[0]).Cast<TLookup>())
                        {
                            var key = (TKey) result.PrimaryKeyValue;
                            if (this.TryGetFirst(x => (KeyComparer ?? EqualityComparer<TKey>.Default).Equals(key, (TKey)x.PrimaryKeyValue), out TLookup lookup))
                            {
                                Remove(lookup);
                            }

                            // Add places the fresh copy by the comparer, so an update can move an
                            // item's position. Every returned item counts as a change, whether or
                            // not it differs from the cached copy.
                            Add(result);
                            hasLocalChanges = true;
                        }
                    }

                    if (hasLocalChanges)
                    {
                        // LoadTemplate must be a LookupGroup here; otherwise the cast throws and
                        // the catch below clears the cache.
                        var template = (LookupGroup)LoadTemplate;
                        template.LastCheckDate = changeSet.CheckedTime;

                        template.AddRange(this.Cast<IDataFramework>());
                        DataAccess.SaveAsync(credentials, template.AsEnumerable<LookupGroup>());
                    }

                    // Recorded even when nothing changed, so the next change set is filtered from
                    // this time.
                    LastCheckDate = changeSet.CheckedTime;
                }
                catch (Exception ex)
                {
                    // Any failure clears the cache, so the next access reloads from scratch
                    // instead of keeping a half-applied change set, and false is returned.
                    Clear();
                    ExceptionHandler.Handle(ex, default(ErrorImportance));

                    hasLocalChanges = false;
                }
                finally
                {
                    // Flushes the queued Remove, Add and Reset events once, after all changes are
                    // applied.
                    ResumeCollectionChanged();
                }
            }

            return hasLocalChanges;
        }

        /// <summary>
        /// performs a synchronous check to see if a specific LookupGroupDatabaseObject exists on the server
        /// </summary>
        /// <returns></returns>
        protected bool GetExists([NotNull] IApplicationCredentials credentials, IDatabaseObject loadTemplate)
        {
            // Queries with LoadTemplate. The select is begun with no callback and ended at once,
            // an error from EndSelect is rethrown, and the result is true when at least one group
            // comes back.
            var template = (LookupGroup)LoadTemplate;

            var ar = DataAccess.BeginSelect(credentials, template.AsEnumerable<LookupGroup>(), (AsyncCallback)null, null, new Type[0]);
            var result = DataAccess.EndSelect<LookupGroup>(ar, out Exception error);

            if (error != null)
            {
                throw error;
            }

            return result.Any();
        }

        /// <summary>
        /// begins an asynchronous check to see if a specific LookupGroupDatabaseObject exists on the server
        /// </summary>
        /// <returns></returns>
        protected IAsyncResult BeginGetExists([NotNull] IApplicationCredentials credentials, AsyncCallback callback, object state)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials");
            }

            var template = (LookupGroup)LoadTemplate;

            // The begin and end delegates are handed to WrappedAsyncResult so EndGetExists can
            // finish the select from the same IAsyncResult.
            Func<IApplicationCredentials, IEnumerable<LookupGroup>, AsyncCallback, object, IAsyncResult> begin =
                (cred, coll, cbk, st) => DataAccess.BeginSelect(cred, coll, cbk, st, new Type[0]);

            EndAsyncResultWithError<IEnumerable<LookupGroup>> end =
                (IAsyncResult asyncResult, out Exception error) => DataAccess.EndSelect<LookupGroup>(asyncResult, out error);

            return WrappedAsyncResult.WrapBegin(begin, credentials, template.AsEnumerable<LookupGroup>(), callback, state, end);
        }

        /// <summary>
        /// completes an asynchronous check to see if a specific LookupGroupDatabaseObject exists on the server
        /// </summary>
        /// <param name="ar"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        protected bool EndGetExists(IAsyncResult ar, out Exception error)
        {
            // Returns false both when the select failed and when no data came back, so callers
            // must check error to tell the two apart.
            var result = false;
            var data = WrappedAsyncResult.End<IEnumerable<LookupGroup>>(ar, out error);

            if (error == null && data != null)
            {
                result = data.Any();
            }

            return result;
        }

        #endregion


        #region _ItemsDictionary

        /// <summary>
        /// Volatile because it is nulled on each change and rebuilt on read.
        /// </summary>
        private volatile IReadOnlyDictionary<TKey, TLookup> _ItemsDictionary;

        #endregion
        #region _KeyConverter

        private TypeConverter _KeyConverter;

        #endregion
    }
}
