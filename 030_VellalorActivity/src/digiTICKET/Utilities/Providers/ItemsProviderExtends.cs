using System;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;

namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    /// <summary>
    /// Extension methods for <seealso cref="IItemsProvider"/> and <seealso cref="IItemsProvider{TItem}"/>.
    /// </summary>
    public static class ItemsProviderExtends
    {
        /// <summary>Retrieves a collection of items from the source.</summary>
        /// <param name="source">The source from which the items are to be retrieved.</param>
        /// <returns>The collection of item.</returns>
        public static System.Collections.IEnumerable GetItems([NotNull] this IItemsProvider source)
        {
            // Explicit check, because an extension method can be called on a null reference.
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // A false return becomes an exception. On success the sequence is returned as produced
            // and is not enumerated here.
            if (!source.TryGetItems(out var items))
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to get items from '{0}'", source.GetType().FriendlyName()));

            return items;
        }

        /// <summary>Retrieves a collection of items from the source.</summary>
        /// <typeparam name="TItem">The expected type of the item.</typeparam>
        /// <param name="source">The source from which the items are to be retrieved.</param>
        /// <returns>The collection of item.</returns>
        public static IEnumerable<TItem> GetItems<TItem>([NotNull] this IItemsProvider<TItem> source)
        {
            // Explicit check, because an extension method can be called on a null reference.
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // A false return becomes an exception. On success the sequence is returned as produced
            // and is not enumerated here.
            if (!source.TryGetItems(out var items))
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to get items from '{0}'", source.GetType().FriendlyName()));
            return items;
        }
    }
}
