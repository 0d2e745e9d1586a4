using System;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Caching
{
    /// <summary>
    /// Represents a cache of values associated with two key values for use with different providers.
    /// </summary>
    /// <typeparam name="TIn1">The type of value to be used as the primary lookup key.</typeparam>
    /// <typeparam name="TIn2">The type of value to be used as the secondary lookup key.</typeparam>
    /// <typeparam name="TOut">The type of value to be associated with the keys.</typeparam>
    public abstract class CachedItemProviderBase<TIn1, TIn2, TOut> : IAssociatedItemProvider<TIn1,TIn2,TOut>
    {
        /// <summary>
        /// Represents the cache of results.
        /// </summary>
        private IDictionary<TIn1, IDictionary<TIn2, TOut>> _CachedItems;

        /// <summary>
        /// Holds the comparer to be used for the second key.
        /// </summary>
        private IEqualityComparer<TIn2> _Key2Comparer;


        /// <summary> 
        /// When overridden in a derived class, attempts to create the item with the specified primary and secondary key values.
        /// </summary>
        /// <returns>true if the item was able to be created; otherwise, false.</returns>
        /// <param name="key1">A key value to be used when creating the item.</param>
        /// <param name="key2">A second key value to be used when creating the item.</param>
        /// <param name="result">When this method returns, contains the value of the created item.</param>
		protected abstract bool TryCreateItem(TIn1 key1, TIn2 key2, out TOut result);

        /// <summary>
        /// Initializes <see cref="CachedItemProviderBase{TIn1, TIn2, TOut}"/> using the default comparers.
        /// </summary>
        protected CachedItemProviderBase()
        {
            // A null _Key2Comparer means the inner dictionaries use the default comparer for TIn2.
            _CachedItems = new Dictionary<TIn1, IDictionary<TIn2, TOut>>();
        }

        /// <summary>
        /// Initializes <see cref="CachedItemProviderBase{TIn1, TIn2, TOut}"/> using the specified comparer.
        /// </summary>
        /// <param name="key1Comparer">The comparer to be used for the primary key.</param>
        protected CachedItemProviderBase([NotNull] IEqualityComparer<TIn1> key1Comparer)
        {
			if ((key1Comparer == null))
			{
				throw (new ArgumentNullException("key1Comparer"));
			}	
            _CachedItems = new Dictionary<TIn1, IDictionary<TIn2, TOut>>(key1Comparer);
        }

        /// <summary>
        /// Initializes <see cref="CachedItemProviderBase{TIn1, TIn2, TOut}"/> using the specified comparer.
        /// </summary>
        /// <param name="key2Comparer">The comparer to be used for the secondary key.</param>
        protected CachedItemProviderBase([NotNull] IEqualityComparer<TIn2> key2Comparer)
        {
			if ((key2Comparer == null))
			{
				throw (new ArgumentNullException("key2Comparer"));
			}	
            _Key2Comparer = key2Comparer;
            _CachedItems = new Dictionary<TIn1, IDictionary<TIn2, TOut>>();
        }

        /// <summary>
        /// Initializes <see cref="CachedItemProviderBase{TIn1, TIn2, TOut}"/> using the specified comparer.
        /// </summary>
        /// <param name="key1Comparer">The comparer to be used for the primary key.</param>
        /// <param name="key2Comparer">The comparer to be used for the secondary key.</param>
        protected CachedItemProviderBase([NotNull] IEqualityComparer<TIn1> key1Comparer, [NotNull] IEqualityComparer<TIn2> key2Comparer)
        {
			if ((key1Comparer == null))
			{
				throw (new ArgumentNullException("key1Comparer"));
			}	
			if ((key2Comparer == null))
			{
				throw (new ArgumentNullException("key2Comparer"));
			}	
            _Key2Comparer = key2Comparer;
            _CachedItems = new Dictionary<TIn1, IDictionary<TIn2, TOut>>(key1Comparer);
        }


        /// <summary>
        /// Explicit interface implementation for <see cref="IAssociatedItemProvider.TryGetItem"/>.
        /// </summary>
        /// <returns>True if the value was able to be retrieved; otherwise false.</returns>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            TOut item;
            bool wasSuccessful = TryGetItem(value, out item);
            // A failed lookup yields null instead of the default TOut, so value types are not
            // boxed as zero.
            result = (wasSuccessful) ? (object)item : null;
            return wasSuccessful;
        }       
        
        /// <summary>
        /// When implemented in a derived class, gets the value of the specified primary and secondary values.
        /// </summary>
        /// <param name="key1">The primary value to be used when retried the resulting item.</param>
        /// <param name="key2">The secondary value to be used when retrieving the resulting item.</param>
        /// <param name="result">The resulting value of the operation.</param>
        /// <returns>True if the value was able to be retrived; otherwise false.</returns>
        public virtual bool TryGetItem(TIn1 key1, TIn2 key2, out TOut result)
        {
            bool wasSuccessful = false;
            result = default;
            // For a reference-type TIn2, a call with only a primary key passes a null secondary
            // key, so it always fails here.
            if (!ReferenceEquals(key1, null) && !ReferenceEquals(key2, null))
            {
                // Attempt to get the item related to the value in the provider.
                IDictionary<TIn2, TOut> cachedItems;
                wasSuccessful = _CachedItems.TryGetValue(key1, out cachedItems);
                if (!wasSuccessful)
                {
                    //  There are no items associated with that value, so create the
                    //  item storage.
                    cachedItems = (_Key2Comparer != null) ? new Dictionary<TIn2, TOut>(_Key2Comparer) : new Dictionary<TIn2, TOut>();
                    // The inner dictionary is stored even if creation then fails, so failed
                    // primary keys leave empty entries behind.
                    _CachedItems[key1] = cachedItems;
                }
                //  Attempt to get a cached item based on the input primary and secondary values.
                wasSuccessful = cachedItems.TryGetValue(key2, out result);
                // This repeats the lookup on the line before; its result decides whether to
                // create, and the earlier value is overwritten when creation runs.
                if (!cachedItems.TryGetValue(key2, out result))
                {
                    //  Attempt to create the item based on the creation behavior.
                    wasSuccessful = TryCreateItem(key1, key2, out result);
                    if (wasSuccessful)
                    {
                        //  The value was successfully created, so cache the value for subsequent use.
                        cachedItems[key2] = result;
                    }
                }
            }
            return wasSuccessful;
        }

        /// <summary>
        /// Explicit interface implementation for <see cref="IAssociatedItemProvider{TIn1,TOut}.TryGetItem"/>.
        /// </summary>
        /// <returns>True if the value was able to be retrieved, otherwise false.</returns>
        bool IAssociatedItemProvider<TIn1, TOut>.TryGetItem(TIn1 value, out TOut result)
        {
            return TryGetItem(value, out result);
        }

        /// <summary>
        /// Explicit interface implementation for <see cref="IAssociatedItemProvider{TOut}.TryGetItem"/>.
        /// </summary>
        /// <returns>True if the value was able to be retrieved; otherwise flase.</returns>
        bool IAssociatedItemProvider<TOut>.TryGetItem(object value, out TOut result)
        {
            return TryGetItem(value, out result);
        }
        /// <summary>
        /// Retrieves the item based on the valuations inside the specified value.
        /// </summary>
        /// <param name="value">The value containing possible inputs for use when attempting to retrieve an item.</param>
        /// <param name="result">The result of the operation.</param>
        /// <returns>True if the value was able to be retrieved, otherwise false.</returns>
        private bool TryGetItem(object value, out TOut result)
        {
            bool wasSuccessful;
            if (value is TIn1)
            {
                wasSuccessful = TryGetItem((TIn1)value, out result);
            }
            else if ((value is object[]) && (((object[])value).Length == 2) && (((object[])value)[0] is TIn1) && (((object[])value)[1] is TIn2))
            {
                wasSuccessful = TryGetItem((TIn1)((object[])value)[0], (TIn2)((object[])value)[1], out result);
            }
            else
            {
                result = default;
                wasSuccessful = false;
            }
            return wasSuccessful;
        }

        /// <summary>
        /// Retrieves the item based on the input value, using the default value for the second key.
        /// </summary>
        /// <param name="value">The value for the primary key.</param>
        /// <param name="result">The result of the operation.</param>
        /// <returns>True if the value was able to be retrieved, otherwise false.</returns>
        private bool TryGetItem(TIn1 value, out TOut result)
        {
            // The secondary key becomes default(TIn2). For example, with an int secondary key the
            // item is cached under key2 = 0.
            return TryGetItem(value, default, out result);
        }
    }
}
