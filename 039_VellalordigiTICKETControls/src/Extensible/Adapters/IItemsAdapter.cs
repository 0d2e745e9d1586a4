using System;
using System.Collections;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Gives a uniform, change-notifying list over the items a component shows.
    /// </summary>
    public interface IItemsAdapter : IList, INotifyCollectionChanged

    {
    }

    /// <summary>
    /// Range operations on an items adapter, done item by item so each change is reported.
    /// </summary>
    public static class ItemsAdapterExtends
    {
        public static void InsertRange(this IItemsAdapter source, int index, IEnumerable values)
        {
            foreach (object value in values)
                source.Insert(index++, value);
        }

        public static void RemoveRange(this IItemsAdapter source, int index, int count)
        {
            while (count-- > 0)
                source.RemoveAt(index);
        }
    }
}
