using System;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Utilities.Providers
{
    /// <summary>Extends the <see cref="IItemProvider"/> interface with useful methods</summary>
    public static class ItemProviderExtends
    {
        #region Methods (2)

        // Public Methods (2) 

        /// <summary>Gets an item or throws an <see cref="InvalidOperationException"/> if there is no item in the provider</summary>
        /// <param name="source">Source to get the item from</param>
        /// <returns>Item in the provider</returns>
        public static Object GetItem([NotNull] this IItemProvider source)
        {
            // Checked here because an extension method can be called on a null reference.
            if (source == null) throw new ArgumentNullException(@"source");
            Object result;
            // The message names the provider's type with an invariant culture so it reads the same
            // on every machine.
            if (!source.TryGetItem(out result)) throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, @"Unable to get item from '{0}'", source.GetType().FriendlyName()));
            return result;
        }
        
        /// <summary>Gets an item or throws an <see cref="InvalidOperationException"/> if there is no item in the provider</summary>
        /// <param name="source">Source to get the item from</param>
        /// <returns>Item in the provider</returns>
        public static TItem GetItem<TItem>([NotNull] this IItemProvider<TItem> source)
        {
            // Same null check as the untyped overload.
            if (source == null) throw new ArgumentNullException(@"source");
            TItem result;
            // A default TItem from a failed TryGetItem is never returned; failure always throws.
            if (!source.TryGetItem(out result)) throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, @"Unable to get item from '{0}'", source.GetType().FriendlyName()));
            return result;
        }

        #endregion Methods

    }
}
