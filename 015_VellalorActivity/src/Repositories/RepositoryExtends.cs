using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.Activity.Definitions;

namespace Vellalor.Activity.Repositories
{
    /// <summary>
    /// Reading and writing <see cref="IRepository"/> entries through their <see cref="IRepositoryItemDef"/>.
    /// </summary>
    public static class RepositoryExtends
    {
        /// <summary>
        /// Stores the value under the item's actual key; a MakeUnique item gets a key of its own
        /// (actual key plus a new suffix) so that repeated values pile up instead of replacing each other.
        /// </summary>
        public static void SetValue(this IRepository source, IRepositoryItemDef itemDef, object value)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            if (itemDef == null) throw new ArgumentNullException(nameof(itemDef));

            var key = itemDef.MakeUnique ? itemDef.ActualKey + "_" + Guid.NewGuid().ToString("N") : itemDef.ActualKey;
            lock (source)
            {
                source[key] = new RepositoryItem(itemDef.IsJobOutput, value);
            }
        }

        /// <summary>
        /// Finds the entries whose key is the given key or starts with it (the keys SetValue makes
        /// for MakeUnique items), in the order the repository holds them.
        /// </summary>
        public static bool TryGetFuzzy(this IRepository source, string key, out IEnumerable<KeyValuePair<string, RepositoryItem>> result)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            lock (source)
            {
                result = source.Where(x => x.Key.StartsWith(key, StringComparison.OrdinalIgnoreCase)).ToArray();
            }
            return result.Any();
        }
    }
}
