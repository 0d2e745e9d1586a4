namespace Vellalor.digiTICKET.Utilities.Threading
{
    using System.Threading;
    using Vellalor.digiTICKET.Utilities.Providers;
    using Vellalor.digiTICKET.Utilities.Threading;

    /// <summary>
    /// Convenience extensions that let callers get a wait handle without supplying a name.
    /// </summary>
    public static class EventWaitHandleProviderExtends
    {
        #region Public Methods and Operators
        /// <summary>Gets the item.</summary>
        /// <param name="provider">The provider.</param>
        /// <param name="mode">The mode.</param>
        /// <param name="initialState">if set to <c>true</c> [initial state].</param>
        /// <returns>EventWaitHandle.</returns>
        public static EventWaitHandle GetItem(this EventWaitHandleProvider provider, EventResetMode mode, bool initialState)
        {
            // The cast selects the interface overload explicitly, and the null string key requests
            // an unnamed handle rather than a named one.
            return ((IAssociatedItemProvider<string, EventResetMode, bool, EventWaitHandle>)provider).GetItem((string)null, mode, initialState);
        }
        #endregion
    }
}
