/*
 * Base classes for extensions that supply items to an item store. The single-type provider keeps a
 * three-state cache under SyncRoot. In None it calls CreateItems, stores the materialized items
 * when IsReusable, and moves to CannotAcquire when nothing came back. Cached serves the stored
 * list, and CannotAcquire answers with no items until ClearCachedItems resets it. The provider
 * that takes an input keeps no cache and calls CreateItems on every request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Extensibility.Extensions;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
    public abstract class ItemsProvider<TItem>
        : IItemsProvider<TItem>, IExtension<IItemStore<TItem>>, IConditionalExtension, IExtension
    {
        protected readonly object SyncRoot = new object();

        /// <summary>
        /// Null whenever nothing is cached. RemoveCachedItem drops the list when its last item
        /// goes.
        /// </summary>
        IList<TItem> _CachedItems;
        /// <summary>
        /// None means items are created on the next request, Cached means the list holds items, and
        /// CannotAcquire means the last creation yielded nothing.
        /// </summary>
        CachedItemState _CachedItemState;
        IItemStore<TItem> _Host;
        bool IItemsProvider<TItem>.TryGetItems(out IEnumerable<TItem> result)
        { return this.TryGetItems(out result); }
        IEnumerable<TItem> IItemsProvider<TItem>.GetItems()
        { return this.GetItems(); }
        /// <summary>
        /// The result is null, not empty, while the state is CannotAcquire.
        /// </summary>
        protected virtual bool TryGetItems(out IEnumerable<TItem> result)
        {
            return this.TryCreateOrReuseItems(out result);
        }
        protected virtual IEnumerable<TItem> GetItems()
        {
            IEnumerable<TItem> result;
            if (!this.TryCreateOrReuseItems(out result))
            {
                // Falls back to an empty array, so callers of GetItems never receive null.
                result = new TItem[0];
            }

            return result;
        }
        protected IEnumerable<TItem> CachedItems { get { return this._CachedItems; } }
        protected void ClearCachedItems()
        {
            lock (this.SyncRoot)
            {
                switch (this._CachedItemState)
                {
                    case CachedItemState.None:
                    case CachedItemState.Cached:
                        // Removes items from the front through RemoveCachedItem, so
                        // OnCachedItemRemoved fires once per item. Removing the last item sets the
                        // list to null, which ends the loop.
                        while (this._CachedItems != null && this._CachedItems.Count > 0)
                        {
                            this.RemoveCachedItem(this._CachedItems[0]);
                        }
                        break;
                    case CachedItemState.CannotAcquire:
                        // Clears the empty result so the next request calls CreateItems again.
                        this._CachedItemState = CachedItemState.None;
                        break;
                    default: throw new InvalidOperationException();
                }
            }
        }
        /// <summary>
        /// Adding any item marks the state Cached. The hook runs after this method's own lock is
        /// released, but a caller that already holds SyncRoot still holds it during the hook.
        /// </summary>
        protected void AddCachedItem(TItem item)
        {
            lock (this.SyncRoot)
            {
                if (this._CachedItems == null)
                {
                    this._CachedItems = new List<TItem>();
                }

                this._CachedItems.Add(item);
                this._CachedItemState = CachedItemState.Cached;
            }

            this.OnCachedItemAdded(item);
        }
        protected virtual void OnCachedItemAdded(TItem item)
        {
        }
        /// <summary>
        /// List.Remove drops only the first equal entry, so an item cached twice needs two calls.
        /// Returns false and skips the hook when the item was not cached.
        /// </summary>
        protected bool RemoveCachedItem(TItem item)
        {
            bool success = false;
            lock (this.SyncRoot)
            {
                if (this._CachedItems != null && this._CachedItems.Remove(item))
                {
                    success = true;
                    if (this._CachedItems.Count == 0)
                    {
                        this._CachedItems = null;
                        this._CachedItemState = CachedItemState.None;
                    }
                }
            }

            if (success)
            {
                this.OnCachedItemRemoved(item);
            }

            return success;
        }
        protected virtual void OnCachedItemRemoved(TItem item)
        {
        }
        /// <summary>
        /// Runs entirely under SyncRoot. Monitor locks are re-entrant, so the nested locks in
        /// AddCachedItem succeed on the same thread.
        /// </summary>
        bool TryCreateOrReuseItems(out IEnumerable<TItem> result)
        {
            bool anyResults;
            lock (this.SyncRoot)
            {
                switch (this._CachedItemState)
                {
                    case CachedItemState.None:
                        result = this.CreateItems();
                        if (this.IsReusable)
                        {
                            anyResults = false;
                            // ToList makes CreateItems' sequence enumerate once, so the caller
                            // gets the same items that were cached.
                            result = result.ToList();
                            foreach (TItem item in result)
                            {
                                this.AddCachedItem(item);
                                anyResults = true;
                            }
                        }
                        else
                        {
                            // A non-reusable result is returned just as CreateItems produced it.
                            // When it has items the state stays None, so each later request
                            // creates items anew.
                            anyResults = result.Any();
                        }
                        if (!anyResults)
                        {
                            // An empty creation result is remembered, so CreateItems is not called
                            // again until ClearCachedItems runs.
                            this._CachedItemState = CachedItemState.CannotAcquire;
                        }
                        break;
                    case CachedItemState.Cached:
                        result = this.CachedItems;
                        anyResults = true;
                        break;
                    case CachedItemState.CannotAcquire:
                        result = null;
                        anyResults = false;
                        break;
                    default: throw new InvalidOperationException();
                }
            }
            return anyResults;
        }
        protected abstract IEnumerable<TItem> CreateItems();

        protected abstract string Name { get; }
        protected abstract bool IsValid { get; }
        protected abstract bool IsReusable { get; }

        /// <summary>
        /// Ignores the host argument and returns the abstract IsValid.
        /// </summary>
        public bool IsValidFor(object host)
        {
            return this.IsValid;
        }

        protected ItemsProvider()
        {
        }

        public IItemStore<TItem> Host { get { return this._Host; } set { this._Host = value; } }

        #region Explicit implementation of IExtension
        volatile bool _GotIsValid;
        bool _IsValid;


        string IExtension.Name { get { return this.Name; } }
        bool IExtension.IsValid
        {
            get
            {
                // Non-reusable providers read IsValid again on every access. Reusable ones compute
                // it once, and the second check under the lock lets only one thread evaluate it.
                if (!this._GotIsValid || !this.IsReusable)
                {
                    lock (this.SyncRoot)
                    {
                        if (!this._GotIsValid || !this.IsReusable)
                        {
                            this._IsValid = this.IsValid;
                            DebugX.WriteLine(string.Format("{0} {1} valid", this.GetType().FriendlyName(), this._IsValid ? "is" : "is NOT"));
                            // Set after _IsValid is stored. Because the flag is volatile, a thread
                            // that sees it true outside the lock also sees the stored value.
                            this._GotIsValid = true;
                        }
                    }
                }
                return this._IsValid;
            }
        }
        bool IExtension.IsReusable { get { return this.IsReusable; } }

        /// <summary>
        /// Setting a host that is not an IItemStore&lt;TItem&gt; throws InvalidCastException. A
        /// null host is accepted.
        /// </summary>
        Utilities.Extensibility.ExtensibleHosts.IExtensibleHost IExtension.Host { get { return this._Host; } set { this._Host = (IItemStore<TItem>)value; } }
        #endregion
    }

    /// <summary>
    /// Provider without a cache: every request runs CreateItems with the input under SyncRoot, and
    /// IsValid and IsReusable pass straight through.
    /// </summary>
    public abstract class ItemsProvider<TInput, TItem>
        : IItemsProvider<TInput, TItem>, IExtension<IItemStore<TInput, TItem>>, IExtension
    {
        protected readonly object SyncRoot = new object();


        /// <summary>
        /// Creates the items.
        /// </summary>
        protected abstract IEnumerable<TItem> CreateItems(TInput value);

        protected abstract string Name { get; }
        protected abstract bool IsValid { get; }
        protected abstract bool IsReusable { get; }

        bool IItemsProvider<TInput, TItem>.TryGetItems(TInput value, out IEnumerable<TItem> result)
        {
            return this.TryCreateOrReuseItems(value, out result);
        }
        IEnumerable<TItem> IItemsProvider<TInput, TItem>.GetItems(TInput value)
        {
            IEnumerable<TItem> result;
            if (!this.TryCreateOrReuseItems(value, out result))
            {
                result = new TItem[0];
            }

            return result;
        }

        bool TryCreateOrReuseItems(TInput value, out IEnumerable<TItem> result)
        {
            bool anyResults;
            lock (this.SyncRoot)
            {
                result = this.CreateItems(value);
                // CreateItems must return a non-null sequence, because Any throws on null. The
                // sequence is returned without being materialized, so the caller enumerates it
                // again.
                anyResults = result.Any();
            }
            return anyResults;
        }

        protected ItemsProvider()
        {
        }

        public IItemStore<TInput, TItem> Host { get { return this._Host; } set { this._Host = value; } }
        IItemStore<TInput, TItem> _Host;

        #region Explicit implementation of IExtension
        string IExtension.Name { get { return this.Name; } }
        bool IExtension.IsValid { get { return this.IsValid; } }
        bool IExtension.IsReusable { get { return this.IsReusable; } }
        Utilities.Extensibility.ExtensibleHosts.IExtensibleHost IExtension.Host { get { return this._Host; } set { this._Host = (IItemStore<TInput, TItem>)value; } }
        #endregion
    }
}
