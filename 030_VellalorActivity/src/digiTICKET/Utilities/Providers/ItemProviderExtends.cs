using System;
using System.Globalization;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;

namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    /// <summary>
    /// Extension methods for <seealso cref="IItemProvider"/> and <seealso cref="IItemProvider{TItem}"/>.
    /// </summary>
    public static class ItemProviderExtends
    {
        /// <summary>Retrieves an item from the provider.</summary>
        /// <typeparam name="TItem">The expected type of the item.</typeparam>
        /// <param name="source">The source from which the item originates.</param>
        /// <returns>The item.</returns>
        public static TItem GetItem<TItem>([NotNull] this IItemProvider<TItem> source)
        {
            // Explicit check, because an extension method can be called on a null reference.
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // A false return becomes an InvalidOperationException, so GetItem never returns an
            // item that was not found.
            if (!source.TryGetItem(out var item))
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to get item from '{0}'", source.GetType().FriendlyName()));

            return item;
        }
    }
}
