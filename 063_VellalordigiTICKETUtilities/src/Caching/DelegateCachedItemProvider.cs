using System;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Caching
{
    /// <summary>
    /// Represents an implementation of <see cref="CachedItemProviderBase{TIn, TOut}"/> that delegates creating items to
    /// functions that are provided to the constructor.
    /// </summary>
    /// <typeparam name="TIn">The type of value to be used as the lookup key.</typeparam>
    /// <typeparam name="TOut">The type of value to be associated with the key.</typeparam>
    public class DelegateCachedItemProvider<TIn, TOut> : CachedItemProviderBase<TIn, TOut>
    {
        /// <summary>
        /// Holds the reference to the function responsible for creating items.
        /// </summary>
        private TryGetValueDelegate<TIn, TOut> _TryCreateItemDelegate;


        /// <summary>
		/// Initializes <see cref="DelegateCachedItemProvider{TIn, TOut}"/> using the specified creation functions.
        /// </summary>
        /// <param name="tryCreateItemDelegate">The function to be used for creating the cached items.</param>
        public DelegateCachedItemProvider([NotNull] TryGetValueDelegate<TIn, TOut> tryCreateItemDelegate)
        {	
			// The comparer in the other constructor is not checked here; a null comparer makes
			// Dictionary fall back to the default comparer.
			if ((tryCreateItemDelegate == null))
			{
				throw (new ArgumentNullException("tryCreateItemDelegate"));
			}	
            _TryCreateItemDelegate = tryCreateItemDelegate;
        }

        /// <summary>
        /// Initializes <see cref="DelegateCachedItemProvider{TIn, TOut}"/> using the specified comparer and creation functions.
        /// </summary>
        /// <param name="tryCreateItemDelegate">The function to be used for creating items if they do not already exist.</param>
        /// <param name="keyComparer">The comparer to be used for the primary key.</param>
        public DelegateCachedItemProvider([NotNull] TryGetValueDelegate<TIn, TOut> tryCreateItemDelegate, [NotNull] IEqualityComparer<TIn> keyComparer)
            : base(keyComparer)
        {	
			if ((tryCreateItemDelegate == null))
			{
				throw (new ArgumentNullException("tryCreateItemDelegate"));
			}	
            _TryCreateItemDelegate = tryCreateItemDelegate;
        }


		/// <summary>
        /// Overridden. Attempts to create the item with the specified value.
        /// </summary>
        /// <returns>true if the item was able to be created; otherwise, false.</returns>
        /// <param name="value">The value to be used when creating the item.</param>
        /// <param name="result">When this method returns, contains the value of the created item.</param>
        protected override bool TryCreateItem(TIn value, out TOut result)
        {
            // The delegate alone decides success; when it returns false, its output is discarded
            // and nothing is cached.
            return _TryCreateItemDelegate(value, out result);
        }
    }
}
