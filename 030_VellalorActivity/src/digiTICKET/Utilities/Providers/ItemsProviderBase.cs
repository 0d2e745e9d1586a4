using System.Collections.Generic;

namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    /// <summary>
    /// Provides services to return items of the specified type.
    /// </summary>
    public abstract class ItemsProviderBase<TItem> : IItemsProvider<TItem>
    {
        /// <summary>Gets the items associated with the specified value.</summary>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        public abstract bool TryGetItems(out IEnumerable<TItem> result);

        #region IItemsProvider Members

        /// <summary>Gets the items.</summary>
        /// <param name="result">The collection of matching items, or null if no items are found.</param>
        /// <returns>true if any items are found; otherwise, false.</returns>
        bool IItemsProvider.TryGetItems(out System.Collections.IEnumerable result)
        {
            // IEnumerable<TItem> is also a non-generic IEnumerable, so the sequence is passed on
            // by reference without conversion.
            if (TryGetItems(out IEnumerable<TItem> genericResult))
            {
                result = genericResult;
                return true;
            }

            // On failure the result is null, matching the "null if no items" contract.
            result = null;
            return false;
        }

        #endregion
    }
}
