namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    /// <summary>
    /// Provides services to return an item of the specified type.
    /// </summary>
    public abstract class ItemProviderBase<TItem> : IItemProvider<TItem>
    {
        /// <summary>
        /// Attempts to return the item, if one can be found.
        /// </summary>
        /// <param name="result">The item, if one can be found.</param>
        /// <returns>True if the item was found; otherwise, false.</returns>
        public abstract bool TryGetItem(out TItem result);

        #region IItemProvider Members

        /// <summary>
        /// Attempts to return the item, if one can be found.
        /// </summary>
        /// <param name="result">The item, if one can be found.</param>
        /// <returns>True if the item was found; otherwise, false.</returns>
        bool IItemProvider.TryGetItem(out object result)
        {
            // The typed lookup is the only source of truth. This object-based view just boxes the
            // result.
            if (TryGetItem(out TItem genericResult))
            {
                // A value-type item is boxed here. A successful null item is passed on as null
                // with true.
                result = genericResult;
                return true;
            }

            // On failure the result is null even when TItem is a value type, unlike the default
            // value that the typed overload produces.
            result = null;
            return false;
        }

        #endregion
    }
}
