namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    /// <summary>
    /// Provides services to return an item associated with the
    /// specified input.
    /// </summary>
    public abstract class AssociatedItemProviderBase : IAssociatedItemProvider
    {
        /// <summary>When implemented in a derived class, gets an item associated with the
        /// specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item type.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        protected abstract bool TryGetValue(object value, out object result);

        #region IAssociatedItemProvider Members

        /// <summary>Gets an item associated with the specified value.</summary>
        /// <param name="value">A value to use to select an associated item to return.</param>
        /// <param name="result">The item that is returned if successful; otherwise, the default value for the item value.</param>
        /// <returns>true if the specified item was found; otherwise, false.</returns>
        public bool TryGetItem(object value, out object result)
        {
            // The public entry point only forwards, so derived classes change lookup behaviour
            // through TryGetValue and never by hiding TryGetItem.
            return TryGetValue(value, out result);
        }

        #endregion
    }
}
