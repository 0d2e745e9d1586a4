using System;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Caching
{
    /// <summary>
    /// Represents an implementation of <see cref="CachedItemProviderBase{TIn1, TIn2, TOut}"/> that delegates creating items to
    /// functions that are provided to the constructor.
    /// </summary>
    /// <typeparam name="TIn1">The type of value to be used as the primary lookup key.</typeparam>
    /// <typeparam name="TIn2">The type of value to be used as the secondary lookup key.</typeparam>
    /// <typeparam name="TOut">The type of value to be associated with the keys.</typeparam>
    public class DelegateCachedItemProvider<TIn1, TIn2, TOut> : CachedItemProviderBase<TIn1, TIn2, TOut>
    {
        /// <summary>
        /// Initializes <see cref="DelegateCachedItemProvider{TIn1, TIn2, TOut}"/> using the specified creation method.
        /// </summary>
        /// <param name="tryCreateItemMethod">The creation method to be used for creating cached items.</param>
        protected DelegateCachedItemProvider([NotNull] TryGetValueDelegate<TIn1, TIn2, TOut> tryCreateItemMethod)
        {			 
			// These constructors are protected, so this class is only usable through a subclass.
			if ((tryCreateItemMethod == null))
			{
				throw (new ArgumentNullException("tryCreateItemMethod"));
			}	
            _TryCreateItemMethod = tryCreateItemMethod;
        }

        /// <summary>
        /// Initializes <see cref="DelegateCachedItemProvider{TIn1, TIn2, TOut}"/> using the specified creation method.
        /// </summary>
        /// <param name="tryCreateItemMethod">The creation method to be used for creating cached items.</param>
        /// <param name="key1Comparer">The comparer to be used for the primary key.</param>
        protected DelegateCachedItemProvider([NotNull] TryGetValueDelegate<TIn1, TIn2, TOut> tryCreateItemMethod, [NotNull] IEqualityComparer<TIn1> key1Comparer)
            : base(key1Comparer)
        {
            // In the constructors that also take comparers, the base constructor has already
            // rejected a null comparer before the delegate is checked.
            _TryCreateItemMethod = tryCreateItemMethod;
			 
			if ((tryCreateItemMethod == null))
			{
				throw (new ArgumentNullException("tryCreateItemMethod"));
			}	
        } 

        /// <summary>
        /// Initializes <see cref="DelegateCachedItemProvider{TIn1, TIn2, TOut}"/> using the specified comparer.
        /// </summary>
        /// <param name="tryCreateItemMethod">The delegate method to be used for creating cached items.</param>
        /// <param name="key2Comparer">The comparer to be used for the secondary key.</param>
        protected DelegateCachedItemProvider([NotNull] TryGetValueDelegate<TIn1, TIn2, TOut> tryCreateItemMethod, [NotNull] IEqualityComparer<TIn2> key2Comparer)
            : base(key2Comparer)
        {
            _TryCreateItemMethod = tryCreateItemMethod;
			 
			if ((tryCreateItemMethod == null))
			{
				throw (new ArgumentNullException("tryCreateItemMethod"));
			}	
        } 

        /// <summary>
        /// Initializes <see cref="DelegateCachedItemProvider{TIn1, TIn2, TOut}"/> using the specified comparer and creation method.
        /// </summary>
        /// <param name="tryCreateItemMethod">The delegate method to be used for creating cached items.</param>
        /// <param name="key1Comparer">The comparer to be used for the primary key.</param>
        /// <param name="key2Comparer">The comparer to be used for the secondary key.</param>
        protected DelegateCachedItemProvider([NotNull] TryGetValueDelegate<TIn1, TIn2, TOut> tryCreateItemMethod, [NotNull] IEqualityComparer<TIn1> key1Comparer, [NotNull] IEqualityComparer<TIn2> key2Comparer)
            : base(key1Comparer, key2Comparer)
        {		
            _TryCreateItemMethod = tryCreateItemMethod;
			if ((tryCreateItemMethod == null))
			{
				throw (new ArgumentNullException("tryCreateItemMethod"));
			}	
        }


        /// <summary>
        /// Holds the delegate method to be used for creating cached items.
        /// </summary>
		private readonly TryGetValueDelegate<TIn1, TIn2, TOut> _TryCreateItemMethod;


		/// <summary>
        /// Handles the TryCreateItem implementation.
        /// </summary>
        /// <returns>true if the item was able to be created; otherwise, false.</returns>
        /// <param name="key1">The primary key value.</param>
        /// <param name="key2">The secondary key value.</param>
        /// <param name="result">When this method returns, contains the value of the created item.</param>
        protected override bool TryCreateItem(TIn1 key1, TIn2 key2, out TOut result)
        {
            // The readonly field is always non-null once construction succeeds, since every
            // constructor throws otherwise.
            return _TryCreateItemMethod(key1, key2, out result);
        }
    }
}
