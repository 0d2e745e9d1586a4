/*
 * Base for item providers that attach to a single IExtensibleStore owner and produce items through
 * TryCreateItem. Reusability is read once from the concrete type. A reusable provider routes
 * requests through a lazily built ReusableValueCache that wraps TryCreateItem, while any other
 * provider calls TryCreateItem on every request. Attach and Detach guard the owner, and subclasses
 * see each change through OnOwnerChanged.
 */
using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
    public abstract class ExtendedItemProvider<TItem> : ItemProviderBase<TItem>, IExtendedItemProvider<TItem>, IItemProvider<TItem>, IItemProvider, IExtension<IExtensibleStore<TItem>>
    {
        /// <summary>
        /// The field is volatile so that the double-checked read in Cache does not see a
        /// half-published cache from another thread.
        /// </summary>
        private volatile ReusableValueCache<TItem> _Cache;

        private readonly bool _IsReusable;

        private IExtensibleStore<TItem> _Owner;

        private ReusableValueCache<TItem> Cache
        {
            get
            {
                // The first check skips the lock once the cache exists. The second check, inside
                // the lock, stops two racing threads from each building a cache.
                if (this._Cache == null)
                {
                    lock (this.SyncRoot)
                    {
                        if (this._Cache == null)
                        {
                            this._Cache = new ReusableValueCache<TItem>(new TryGetValueDelegate<TItem>(this.TryCreateItem));
                        }
                    }
                }
                return this._Cache;
            }
        }

        protected IExtensibleStore<TItem> Owner
        {
            get
            {
                return this._Owner;
            }
            private set
            {
                // A change notification is raised only on a real change, and the old owner is
                // captured first so OnOwnerChanged receives both values.
                if (this._Owner != value)
                {
                    IExtensibleStore<TItem> owner = this._Owner;
                    this._Owner = value;
                    this.OnOwnerChanged(owner, value);
                }
            }
        }

        protected readonly object SyncRoot = new object();

        protected ExtendedItemProvider()
        {
            // The runtime type is used, so a ReusableAttribute on the derived class decides the
            // mode, not one on this base.
            this._IsReusable = ReusableAttribute.GetIsReusable(base.GetType());
        }

        void IExtension<IExtensibleStore<TItem>>.Attach(IExtensibleStore<TItem> owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            // Only one owner is allowed, so attaching a second store before detaching throws.
            if (this.Owner != null)
            {
                throw new InvalidOperationException("Extension already attached");
            }
            this.Owner = owner;
        }

        void IExtension<IExtensibleStore<TItem>>.Detach(IExtensibleStore<TItem> owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            // Detach must name the current owner. A wrong or stale store throws and leaves the
            // owner unchanged.
            if (this.Owner != owner)
            {
                throw new InvalidOperationException("Extension not attached to owner");
            }
            this.Owner = null;
        }

        public override bool TryGetItem(out TItem result)
        {
            // Reusable providers call TryCreateItem only through the cache's delegate.
            // Non-reusable ones create a fresh result on every call.
            return this._IsReusable ? this.Cache.TryGetValue(out result) : this.TryCreateItem(out result);
        }

        protected abstract bool TryCreateItem(out TItem result);

        protected virtual void OnOwnerChanged(IExtensibleStore<TItem> oldValue, IExtensibleStore<TItem> newValue)
        {
        }
    }
}
