/*
 * Extension methods that turn a TryGetItems call into a plain return value. They throw when the
 * source is null or reports failure, with messages that include the provider's friendly type name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Providers
{
    public static class ItemsProviderExtends
    {
        public static IEnumerable GetItems([NotNull] this IItemsProvider source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            IEnumerable result;
            // A false result becomes an InvalidOperationException, so callers never receive the
            // unset out value.
            if (!source.TryGetItems(out result))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to get items from '{0}'", new object[]
				{
					source.GetType().FriendlyName()
				}));
            }
            return result;
        }

        /// <summary>
        /// This is the typed counterpart of the method above, with the same null and failure
        /// handling but returning IEnumerable&lt;TItem&gt;.
        /// </summary>
        public static IEnumerable<TItem> GetItems<TItem>([NotNull] this IItemsProvider<TItem> source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            IEnumerable<TItem> result;
            if (!source.TryGetItems(out result))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unable to get items from '{0}'", new object[]
				{
					source.GetType().FriendlyName()
				}));
            }
            return result;
        }
    }
}
