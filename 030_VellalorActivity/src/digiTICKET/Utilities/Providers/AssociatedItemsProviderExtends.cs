using System;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
    /// <summary>
    /// Extension methods for <seealso cref="IAssociatedItemsProvider{TOut}"/>.
    /// </summary>
    public static class AssociatedItemsProviderExtends
    {
        /// <summary>Retrieves a collection items from the specified source for the given value.</summary>
        /// <typeparam name="TItem">The item data type.</typeparam>
        /// <param name="source">The source from which the items originate.</param>
        /// <param name="value">The value used to retrieve the collection of items.</param>
        /// <returns>The collection of items.</returns>
        public static IEnumerable<TItem> GetItems<TItem>([NotNull] this IAssociatedItemsProvider<TItem> source, object value)

        {
            // Explicit check, because an extension method can be called on a null reference.
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // A false return becomes an exception. A true return passes on whatever collection the
            // provider set, including an empty one.
            if (!source.TryGetItems(value, out var items))
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to get items from '{0}' for value '{1}'", source.GetType().FriendlyName(), value));

            return items;
        }

        /// <summary>Retrieves a collection items from the specified source for the given value.</summary>
        /// <typeparam name="TInput">The first expected input data type.</typeparam>
        /// <typeparam name="TItem">The item data type.</typeparam>
        /// <param name="source">The source from which the items originate.</param>
        /// <param name="value">The value used to retrieve the collection of items.</param>
        /// <returns>The collection of items.</returns>
        public static IEnumerable<TItem> GetItems<TInput, TItem>([NotNull] this IAssociatedItemsProvider<TInput, TItem> source, TInput value)
        {
            // Explicit check, because an extension method can be called on a null reference.
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // The failure message uses the provider's type name from FriendlyName together with
            // the value, formatted invariantly.
            if (!source.TryGetItems(value, out var items))
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to get items from '{0}' for value '{1}'", source.GetType().FriendlyName(), value));
            return items;
        }
    }
}
