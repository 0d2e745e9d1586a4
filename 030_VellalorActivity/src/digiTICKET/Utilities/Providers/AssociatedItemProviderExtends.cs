using System;
using System.Globalization;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;

namespace Vellalor.Activity.digiTICKET.Utilities.Providers
{
    /// <summary>
    /// Extension methods for <seealso cref="IAssociatedItemProvider{TOut}"/>
    /// </summary>
    public static class AssociatedItemProviderExtends
    {
        /// <summary>Retrieves an item for the specified provider with the specified value.</summary>
        /// <typeparam name="TIn">The expected input data type.</typeparam>
        /// <typeparam name="TOut">The output item type.</typeparam>
        /// <param name="source">The provider from which the item originates.</param>
        /// <param name="value">The value used to get the associated item.</param>
        /// <returns>The resulting item from the value selection.</returns>
        public static TOut GetItem<TIn, TOut>([NotNull] this IAssociatedItemProvider<TIn, TOut> source, TIn value)
        {
            // Explicit check, because an extension method can be called on a null reference
            // without an immediate exception.
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // Turns a false return into an exception, so callers that use GetItem never receive a
            // default value in silence.
            if (!source.TryGetItem(value, out var item))
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to get item from '{0}' for value '{1}'", source.GetType().Name, value));
            return item;
        }

        /// <summary>Retrieves an item for the specified provider with the specified values.</summary>
        /// <typeparam name="TIn1">The first expected input data type.</typeparam>
        /// <typeparam name="TIn2">The second expected input data type.</typeparam>
        /// <typeparam name="TOut">The output item type.</typeparam>
        /// <param name="source">The provider from which the item originates.</param>
        /// <param name="value1">The first value used to get the associated item.</param>
        /// <param name="value2">The second value used to get the associated item.</param>
        /// <returns>The resulting item from the value selection.</returns>
        public static TOut GetItem<TIn1, TIn2, TOut>([NotNull] this IAssociatedItemProvider<TIn1, TIn2, TOut> source, TIn1 value1, TIn2 value2)
        {
            // Explicit check, because an extension method can be called on a null reference.
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // A false return from the two-input lookup becomes an InvalidOperationException that
            // lists both values.
            if (!source.TryGetItem(value1, value2, out var item))
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to get item from '{0}' for values '{1}', '{2}'", source.GetType().Name, value1, value2));
            return item;
        }

        /// <summary>Retrieves an item for the specified provider with the specified values.</summary>
        /// <typeparam name="TIn1">The first expected input data type.</typeparam>
        /// <typeparam name="TIn2">The second expected input data type.</typeparam>
        /// <typeparam name="TIn3">The third expected input data type.</typeparam>
        /// <typeparam name="TOut">The output item type.</typeparam>
        /// <param name="source">The provider from which the item originates.</param>
        /// <param name="value1">The first value used to get the associated item.</param>
        /// <param name="value2">The second value used to get the associated item.</param>
        /// <param name="value3">The third value used to get the associated item.</param>
        /// <returns>The resulting item from the value selection.</returns>
        public static TOut GetItem<TIn1, TIn2, TIn3, TOut>([NotNull] this IAssociatedItemProvider<TIn1, TIn2, TIn3, TOut> source, TIn1 value1, TIn2 value2, TIn3 value3)
        {
            // Explicit check, because an extension method can be called on a null reference.
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // A false return from the three-input lookup becomes an InvalidOperationException that
            // lists all three values.
            if (!source.TryGetItem(value1, value2, value3, out var item))
                throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to get item from '{0}' for values '{1}', '{2}', '{3}'", source.GetType().Name, value1, value2, value3));
            return item;
        }
    }
}
