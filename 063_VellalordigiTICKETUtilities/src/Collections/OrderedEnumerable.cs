/*
 * Keeps an EnumerableBase's items sorted by an IComparer. Adds and inserts place the item at a
 * position found by binary search, lookups by item also use binary search, and replacing an item
 * by index is refused. Initial items from a source are sorted up front, but a source IList that is
 * empty or already in order is returned itself instead of the sorted copy. Comparer.Default is
 * used when no comparer is passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    /// <summary>
    /// Provides an abstract class for enumerable items which are sorted by a comparer.
    /// </summary>
    public abstract class OrderedEnumerable : EnumerableBase
    {
        /// <summary>
        /// Comparer that defines the order; every constructor sets it, and the null checks below
        /// mean it is never null afterwards.
        /// </summary>
        private IComparer _Comparer;

        /// <inheritdoc />
        protected OrderedEnumerable()
             : this(Comparer.Default)
        {
        }

        /// <inheritdoc />
        protected OrderedEnumerable([NotNull]IEnumerable source, [NotNull]IComparer comparer)
             : base(source)
        {
            if (comparer == null) throw new ArgumentNullException("comparer");
            _Comparer = comparer;
        }

        /// <inheritdoc />
        protected OrderedEnumerable([NotNull]IEnumerable source)
             : this(source, Comparer.Default)
        {
        }

        /// <inheritdoc />
        protected OrderedEnumerable([NotNull]IComparer comparer)
        {
            if (comparer == null) throw new ArgumentNullException("comparer");
            _Comparer = comparer;
        }

        /// <inheritdoc />
        protected override int AddItem(object item)
        {
            return InsertItem(item);
        }

        /// <inheritdoc />
        protected override IList GetInitialItems(IEnumerable items)
        {
            // Builds a sorted list from the source, used unless the source list itself can be
            // kept.
            var result = items.GetOrderBy(_Comparer).GetToList();

            // An IList source is returned as it is when it is empty or already matches the sorted
            // order. For example [1,2,3] is kept, while [3,1,2] yields the new list [1,2,3].
            return items is IList list
                        && (list.Count == 0
                          || list.GetSequenceEqual(result.GetOrderBy(_Comparer)))
                 ? list
                 : result;
        }

        /// <inheritdoc />
        protected override int IndexOfItem(object item)
        {
            // Binary search over positions 0 to ItemCount, reading items through GetItem; it only
            // gives correct results while the items stay sorted, which is why SetItem is refused.
            return ExtensionMethods.BinaryIndexOf(new Func<int, object>(GetItem), item, 0, ItemCount, _Comparer);
        }

        /// <inheritdoc />
        protected override void InsertItem(int index, object item)
        {
            // The requested index is ignored and the comparer decides the position, so inserting
            // at 0 may still put the item at the end.
            InsertItem(item);
        }

        /// <inheritdoc />
        protected virtual int InsertItem(object item)
        {
            // Binary search for the insert position, e.g. item 4 into [1,3,5] gives index 2. The
            // index is returned so AddItem can report where the item landed.
            var index = ExtensionMethods.GetBinaryInsertIndex(new Func<int, object>(GetItem), item, 0, ItemCount, _Comparer, true);
            base.InsertItem(index, item);
            return index;
        }

        /// <inheritdoc />
        protected override object SetItem(int index, object item)
        {
            // Replacing by index could break the order that binary search relies on, so it is not
            // supported.
            throw new NotSupportedException();
        }
    }
}
