using System;
using System.Collections;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Caching
{
    /// <summary>
    /// Represents a cache of values associated with a key for use with different providers.
    /// </summary>
    /// <typeparam name="TIn">The type of value to be used as the lookup key.</typeparam>
    /// <typeparam name="TOut">The type of value to be associated with the key.</typeparam>
    public abstract class CachedItemProviderBase<TIn, TOut> : IAssociatedItemProvider<TIn,TOut>, IDictionary<TIn, TOut>
    {
        /// <summary>
        /// Represents the cache of results.
        /// </summary>
        private IDictionary<TIn, TOut> _CachedItems;


        /// <summary> 
        /// When overridden in a derived class, attempts to create the item with the specified value.
        /// </summary>
        /// <returns>true if the item was able to be created; otherwise, false.</returns>
        /// <param name="value">The value to be used when creating the item.</param>
        /// <param name="result">When this method returns, contains the value of the created item.</param>
		protected abstract bool TryCreateItem(TIn value, out TOut result);

        /// <summary>
        /// Initializes <see cref="CachedItemProviderBase{TIn, TOut}"/> using the default comparer.
        /// </summary>
        protected CachedItemProviderBase()
        {
            _CachedItems = new Dictionary<TIn, TOut>();
        }

        /// <summary>
        /// Initializes <see cref="CachedItemProviderBase{TIn, TOut}"/> using the specified comparer.
        /// </summary>
        /// <param name="keyComparer">The comparer to be used for the primary key.</param>
        protected CachedItemProviderBase(IEqualityComparer<TIn> keyComparer)
        {
            _CachedItems = new Dictionary<TIn, TOut>(keyComparer);
        }


        /// <summary>
        /// Explicit interface implementation for <see cref="IAssociatedItemProvider.TryGetItem"/>.
        /// </summary>
        /// <returns>True if the value was able to be retrieved; otherwise false.</returns>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            bool succeeded;

            TOut value2;
            // A key of the wrong type fails the cast and throws InvalidCastException; it is not
            // reported as a false result.
            if (TryGetItem((TIn)value, out value2))
            {
                result = (object)value2;
                succeeded = true;
            }
            else
            {
                result = default(TOut);
                succeeded = false;
            }
            
            return succeeded;
        }

        /// <summary>
        /// When implemented in a derived class, gets the value of the specified value.
        /// </summary>
        /// <param name="value">The value to be used when retried the resulting item.</param>
        /// <param name="result">The resulting value of the operation.</param>
        /// <returns>True if the value was able to be retrived; otherwise false.</returns>
        public virtual bool TryGetItem(TIn value, out TOut result)
        {
            bool wasSuccessful = false;
            // A null key is never stored; it always returns false with the default result.
            result = default;
            if (!ReferenceEquals(value, null))
            {
                //  Attempt to get a cached item based on the input value.
                wasSuccessful = _CachedItems.TryGetValue(value, out result);
                if (!wasSuccessful)
                {
                    //  Attempt to create the item based on the key value.
                    wasSuccessful = TryCreateItem(value, out result);
                    // A failed creation is not cached, so the delegate runs again on the next
                    // request for the same key.
                    if (wasSuccessful)
                    {
                        //  The value was successfully created, so cache the value for subsequent use.
                        _CachedItems[value] = result;
                    }
                }
            }
            return wasSuccessful;
        }

        /// <summary>
        /// Explicit interface implementation for <see cref="IAssociatedItemProvider{TOut}.TryGetItem"/>.
        /// </summary>
        /// <returns>True if the value was able to be retrieved; otherwise flase.</returns>
        bool IAssociatedItemProvider<TOut>.TryGetItem(object value, out TOut result)
        {
            // Like the non-generic path, this throws if the value is not a TIn.
            return TryGetItem((TIn)value, out result);
        }


        
        /// <summary>
        /// These members write straight to the underlying dictionary without locking, so the class
        /// is not safe for concurrent use. Items added through them bypass TryCreateItem.
        /// </summary>
        public int Count
        {
            get { return _CachedItems.Count; }
        }

        public bool IsReadOnly
        {
            get { return _CachedItems.IsReadOnly; }
        }

        void ICollection<KeyValuePair<TIn, TOut>>.Add(KeyValuePair<TIn, TOut> item)
        {
            ((ICollection<KeyValuePair<TIn, TOut>>)_CachedItems).Add(item);
        }

        public void Clear()
        {
            _CachedItems.Clear();
        }

        bool ICollection<KeyValuePair<TIn, TOut>>.Contains(KeyValuePair<TIn, TOut> item)
        {
            return ((ICollection<KeyValuePair<TIn, TOut>>)_CachedItems).Contains(item);
        }

        public void CopyTo(KeyValuePair<TIn, TOut>[] array, int arrayIndex)
        {
            _CachedItems.CopyTo(array, arrayIndex);
        }
         
        bool ICollection<KeyValuePair<TIn, TOut>>.Remove(KeyValuePair<TIn, TOut> item)
        {
            return ((ICollection<KeyValuePair<TIn, TOut>>)_CachedItems).Remove(item);
        }

        public ICollection<TIn> Keys
        {
            get { return _CachedItems.Keys; }
        }

        public ICollection<TOut> Values
        {
            get { return _CachedItems.Values; }
        }

        public TOut this[TIn key]
        {
            get { return _CachedItems[key]; }
            set { _CachedItems[key] = value; }
        }

        public void Add(TIn key, TOut value)
        {
            _CachedItems.Add(key, value);
        }

        public bool ContainsKey(TIn key)
        {
            return _CachedItems.ContainsKey(key);
        }

        public virtual bool Remove(TIn key)
        {
            return _CachedItems.Remove(key);
        }

        public bool TryGetValue(TIn key, out TOut value)
        {
            return _CachedItems.TryGetValue(key, out value);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<KeyValuePair<TIn, TOut>> GetEnumerator()
        {
            return _CachedItems.GetEnumerator();
        }
    }
}
