using System;

using Vellalor.digiTICKET.Utilities.Extensibility.ExtensibleHosts;
using Vellalor.digiTICKET.Utilities.Extensibility.Extensions;
using Vellalor.digiTICKET.Utilities.Extensibility.Stores;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Providers
{
    /// <summary>
    /// Provides a base for scenarios where an extension component is asked to create an item.
    /// </summary>
    /// <typeparam name="TItem"></typeparam>
    public abstract class ItemProvider<TItem> 
        :IItemProvider<TItem>, 
         IExtension<IItemStore<TItem>>
    {
        #region Private Fields
        
        /// <summary>
        /// Moves between None, Cached and CannotAcquire, always under SyncRoot.
        /// </summary>
        private CachedItemState _CachedItemState;
        private IItemStore<TItem> _Host;

        /// <summary>
        /// Volatile so the unlocked first check in the validity getter sees a flag written by
        /// another thread.
        /// </summary>
        private volatile bool _GotIsValid;
        private bool _IsValid;
        private TItem _CachedItem;

        #endregion


        #region Construction

        protected ItemProvider()
        {
        }

        #endregion


        #region Protected Fields

        protected readonly object SyncRoot = new object();  

        #endregion


        #region Protected Properties

        protected abstract string Name { get; }
        protected abstract bool   IsValid { get; }
        protected abstract bool   IsReusable { get; }
        protected TItem CachedItem
        {
            get
            {
                return _CachedItem;
            }
            private set
            {
                _CachedItem = value;
            }
        }

        #endregion


        #region Protected Methods

        protected abstract bool TryCreateItem(out TItem result);

        #endregion

        
        #region Implementation of IItemProvider<TItem>

        public bool IsValidFor(object host)
        {
            // The host argument is ignored; validity depends only on the provider's own state.
            return IsValid;
        }

        public IItemStore<TItem> Host
        {
            get
            {
                return _Host;
            }
            set
            {
                _Host = value;
            }
        }

        #region IExtension Implementation

        string IExtension.Name
        {
            get
            {
                return Name;
            }
        }

        /// <remarks>
        /// This method is (re-) evaluated on the first access and every subsequent access unless the <see cref="IsReusable"/> property returns <b>true</b>.
        /// This lets a particular <see cref="ItemProvider"/> implementation to either validate its state once and reuse the validation result from then on
        /// (just returning the previously validated and hence stored result) or keep on re-evaluating the condition.
        /// The result returned by this method decides upon whether the extension is added to the store or not.
        /// </remarks>
        bool IExtension.IsValid
        {
            get
            {
                // Double-checked: the lock is skipped once a result is stored for a reusable
                // provider, and the inner check keeps two threads from evaluating together.
                if (!_GotIsValid || !IsReusable)
                {
                    lock (SyncRoot)
                    {
                        if (!_GotIsValid || !IsReusable)
                        {
                            // A non-reusable provider evaluates IsValid again on every access,
                            // always under the lock.
                            _IsValid = IsValid;
                            
                            DebugX.WriteLine(string.Format("{0} {1} valid", GetType().FriendlyName(), _IsValid ? "is" : "is NOT"));
                            
                            // The flag is set after the result is stored, so a reader that sees
                            // the flag also reads the stored result.
                            _GotIsValid = true;
                        }
                    }
                }

                return _IsValid;
            }
        }

        bool IExtension.IsReusable
        {
            get
            {
                return IsReusable;
            }
        }

        /// <summary>
        /// Get the host the given instance currently has been added to, or will be if the return value of the implementation to the 
        /// <see cref="IsValid"/> method returns <b>true</b>.
        /// </summary>
        IExtensibleHost IExtension.Host
        {
            get
            {
                return _Host;
            }
            set
            {
                // The cast throws InvalidCastException when the host is not an item store of this
                // item type.
                _Host = (IItemStore<TItem>)value;
            }
        }

        #endregion
        #endregion

        #region Implementation of IItemProvider<TItem>

        bool IItemProvider<TItem>.TryGetItem(out TItem result)
        {
            return TryGetItem(out result);
        }

        TItem IItemProvider<TItem>.GetItem()
        {
            return GetItem();
        }
        #endregion
        
        
        #region Public Methods

        /// <exception cref="InvalidOperationException"/>
        protected virtual bool TryGetItem(out TItem result)
        {
            // May throw InvalidOperationException when the cache state is not one of the known
            // values.
            return TryCreateOrReuseItem(out result); 
        }

        protected virtual TItem GetItem()
        {
            TItem result;

            if (!TryCreateOrReuseItem(out result))
            {
                // Unlike TryGetItem, a missing item becomes an exception.
                throw new InvalidOperationException();
            }

            return result;
        }
        
        /// <exception cref="InvalidOperationException"/>
        protected void AddCachedItem(TItem item)
        {
            lock (SyncRoot)
            {
                switch (_CachedItemState)
                {
                    case CachedItemState.None:
                    // A remembered creation failure is overwritten when an item is added
                    // explicitly.
                    case CachedItemState.CannotAcquire:
                        CachedItem = item;
                        _CachedItemState = CachedItemState.Cached;

                        // The hook runs while SyncRoot is held, so it should not wait on another
                        // thread that needs this lock.
                        OnCachedItemAdded(item);

                        break;
                    case CachedItemState.Cached:
                        // Adding a second item throws; the cached one has to be removed first.
                        throw new InvalidOperationException();
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        /// <exception cref="InvalidOperationException"/>
        protected bool RemoveCachedItem()
        {
            bool result = false;

            lock (SyncRoot)
            {
                switch (_CachedItemState)
                {
                    case CachedItemState.None:
                        break;
                    case CachedItemState.Cached:
                        // The old item is captured before clearing so the removal hook receives
                        // it.
                        TItem cachedItem = CachedItem;
                        _CachedItemState = CachedItemState.None;
                        CachedItem = default(TItem);

                        OnCachedItemRemoved(cachedItem);

                        result = true;
                        break;
                    case CachedItemState.CannotAcquire:
                        // Clearing a remembered failure makes the next request try to create the
                        // item again; the result stays false because nothing was removed.
                        _CachedItemState = CachedItemState.None;
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }

            return result;

        }

        protected virtual void OnCachedItemAdded(TItem item)
        {
        }

        protected virtual void OnCachedItemRemoved(TItem item)
        {
        }

        #endregion

        
        #region Private Methods

        /// <exception cref="InvalidOperationException"/>
        private bool TryCreateOrReuseItem(out TItem result)
        {
            lock (SyncRoot)
            {
                switch (_CachedItemState)
                {
                    case CachedItemState.None:
                        // Creation runs inside the lock, so concurrent callers of a reusable
                        // provider produce only one item.
                        if (TryCreateItem(out result))
                        {
                            // Items of a non-reusable provider are not cached; the state stays
                            // None and every request creates a new item.
                            if (IsReusable)
                            {
                                // This re-enters SyncRoot, which Monitor locks allow for the same
                                // thread.
                                AddCachedItem(result);
                            }

                            return true;
                        }
                        else
                        {
                            // For a reusable provider the failure is remembered; later requests
                            // return false without retrying until RemoveCachedItem clears it.
                            if (IsReusable)
                            {
                                _CachedItemState = CachedItemState.CannotAcquire;
                            }
                            
                            return false;
                        }
                    case CachedItemState.Cached:
                        result = CachedItem;
                        return true;
                    case CachedItemState.CannotAcquire:
                        result = default(TItem);
                        return false;
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Provides a base for scenarios where an extension component's is asked to create an item.
    /// </summary>
    /// <typeparam name="TInput"></typeparam>
    /// <typeparam name="TItem"></typeparam>
    public abstract class ItemProvider<TInput, TItem> : IItemProvider<TInput, TItem>, IExtension<IItemStore<TInput, TItem>>
    {
        #region Private Fields

        private IItemStore<TInput, TItem> _Host;

        #endregion


        #region Protected Fields

        protected readonly object SyncRoot = new object();

        #endregion


        #region Protected Methods

        protected abstract bool TryCreateItem(TInput value, out TItem result);

        #endregion


        #region Implementation of IExtension

        /// <summary>
        /// Get the host the given instance 
        /// </summary>
        public IItemStore<TInput, TItem> Host 
        { 
            get 
            {
                return _Host;
            }
            set
            {
                _Host = value;
            }
        }

        #region IExtension Implementation

        string IExtension.Name
        {
            get
            {
                return Name;
            }
        }

        /// <remarks>
        /// This method is (re-) evaluated on the first access and every subsequent access unless the <see cref="IsReusable"/> property returns <b>true</b>.
        /// This lets a particular <see cref="ItemProvider"/> implementation to either validate its state once and reuse the validation result from then on
        /// (just returning the previously validated and hence stored result) or keep on re-evaluating the condition.
        /// The result returned by this method decides upon whether the extension is added to the store or not.
        /// </remarks>
        bool IExtension.IsValid
        {
            get
            {
                // Unlike the single-type provider, validity is not stored and is read again on
                // every access.
                return IsValid;
            }
        }

        bool IExtension.IsReusable
        {
            get
            {
                return IsReusable;
            }
        }

        /// <summary>
        /// Get the host the given instance currently has been added to, or will be if the return value of the implementation to the 
        /// <see cref="IsValid"/> method returns <b>true</b>.
        /// </summary>
        IExtensibleHost IExtension.Host
        {
            get
            {
                return _Host;
            }
            set
            {
                // The cast throws InvalidCastException when the host is not an item store of these
                // input and item types.
                _Host = (IItemStore<TInput, TItem>)value;
            }
        }

        #endregion

        protected abstract string       Name { get; }
        protected abstract bool         IsValid { get; }
        protected abstract bool         IsReusable { get; }

        #endregion


        #region Implementation of IItemProvider<TInput, TItem>

        /// <exception cref="InvalidOperationException"/>
        bool IItemProvider<TInput, TItem>.TryGetItem(TInput value, out TItem result)
        {
            return TryCreateOrReuseItem(value, out result);
        }

        /// <exception cref="InvalidOperationException"/>
        TItem IItemProvider<TInput, TItem>.GetItem(TInput value)
        {
            TItem result;
            
            if (!TryCreateOrReuseItem(value, out result))
            {
                throw new InvalidOperationException();
            }

            return result;
        }

        #endregion
        

        #region Private Methods

        /// <exception cref="InvalidOperationException"/>
        private bool TryCreateOrReuseItem(TInput value, out TItem result)
        {
            lock (SyncRoot)
            {
                // Every request calls TryCreateItem under the lock; nothing is cached per input
                // value, and calls are serialised.
                return TryCreateItem(value, out result);
            }
        }

        #endregion
    }
}
