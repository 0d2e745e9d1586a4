/*
 * Protected List<T>-style operations for ListBase, all routed through the item hooks. Queries and
 * searches copy the current items into a fresh List<T> with Snapshot and run the List<T> algorithm
 * on that copy, so their results are positions in the list as it was at call time. Bulk changes
 * are split into single InsertItem, RemoveItemAt or SetItem calls, so each change is reported item
 * by item rather than as one batch. Reverse and sort rearrange the copy, then write back each
 * position of the affected range with SetItem.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    /// <summary>
    /// The List&lt;T&gt;-style item operations ListBase's public members call, built on the item hooks
    /// of EnumerableBase&lt;T&gt; (GetItem, SetItem, InsertItem, RemoveItemAt…), so that a derived
    /// class overriding a hook sees every change.
    /// </summary>
    public abstract partial class ListBase<T>
    {
        protected ListBase(IEnumerable<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer)
        {
        }

        protected ListBase(IList<T> collection) : base(collection)
        {
        }

        protected ListBase(IList<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer)
        {
        }

        protected ListBase(int capacity, IEqualityComparer<T> comparer) : base(capacity, comparer)
        {
        }

        protected bool CollectionIsReadOnly
        {
            get { return ItemsAreIsReadOnly; }
        }

        protected T GetItemAt(int index)
        {
            return GetItem(index);
        }

        protected void SetItemAt(int index, T item)
        {
            SetItem(index, item);
        }

        protected void ClearItems()
        {
            IEnumerable<T> removed;
            // The removed items are discarded.
            TryClearItems(out removed);
        }

        protected bool RemoveItem(T item)
        {
            int index;
            // The position of the removed item is discarded; only success is reported.
            return TryRemoveItem(item, out index);
        }

        protected void AddItems(IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");
            // Copying the input first lets a caller pass this list itself, or a view over it,
            // without it being enumerated while it grows.
            foreach (var item in collection.ToList())
                AddItem(item);
        }

        protected void CopyItemsTo(Array array, int index)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            var items = Snapshot();
            // Items go into the array starting at index; an array too short to hold Count items
            // past index makes Array.Copy throw.
            Array.Copy(items.ToArray(), 0, array, index, items.Count);
        }

        protected ReadOnlyCollection<T> ItemsAsReadOnly()
        {
            // A wrapper over this list, not a copy, so later changes show through it.
            return new ReadOnlyCollection<T>(this);
        }

        protected int BinarySearchFor(int index, int count, T item, IComparer<T> comparer)
        {
            // The items must already be sorted by the same comparer for the result to mean
            // anything; a miss returns the bitwise complement of the insertion point.
            return Snapshot().BinarySearch(index, count, item, comparer);
        }

        protected int BinarySearchFor(T item)
        {
            return Snapshot().BinarySearch(item);
        }

        protected int BinarySearchFor(T item, IComparer<T> comparer)
        {
            return Snapshot().BinarySearch(item, comparer);
        }

        protected List<TOutput> ConvertAllItems<TOutput>(Converter<T, TOutput> converter)
        {
            return Snapshot().ConvertAll(converter);
        }

        protected void ForEachItem(Action<T> action)
        {
            Snapshot().ForEach(action);
        }

        protected List<T> GetItems(int index, int count)
        {
            return Snapshot().GetRange(index, count);
        }

        protected int IndexOfItem(T item, int index, int count)
        {
            return Snapshot().IndexOf(item, index, count);
        }

        protected void InsertItems(int index, IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");
            // Incrementing index keeps the input order: inserting [x, y] at 1 into [a, b] gives
            // [a, x, y, b].
            foreach (var item in collection.ToList())
                InsertItem(index++, item);
        }

        protected int LastIndexOfItem(T item)
        {
            return Snapshot().LastIndexOf(item);
        }

        protected int LastIndexOfItem(T item, int index)
        {
            return Snapshot().LastIndexOf(item, index);
        }

        protected int LastIndexOfItem(T item, int index, int count)
        {
            return Snapshot().LastIndexOf(item, index, count);
        }

        protected int RemoveItems(Predicate<T> match)
        {
            if (match == null)
                throw new ArgumentNullException("match");
            var removed = 0;
            // Walking from the end means removing item i never shifts an item not yet visited. For
            // [a, b, c] with a match on a and c, i=2 removes c, i=1 keeps b and i=0 removes a,
            // leaving [b] and returning 2.
            for (var i = ItemCount - 1; i >= 0; i--)
            {
                if (match(GetItem(i)))
                {
                    RemoveItemAt(i);
                    removed++;
                }
            }
            return removed;
        }

        protected void RemoveItems(int index, int count)
        {
            // Every bad argument is reported under the name "count"; on four items, index 1 with
            // count 3 is accepted (1 + 3 = 4), while count 4 is not.
            if (index < 0 || count < 0 || index + count > ItemCount)
                throw new ArgumentOutOfRangeException("count");
            // Back to front for the same reason: index 1 with count 2 removes item 2, then item 1.
            for (var i = index + count - 1; i >= index; i--)
                RemoveItemAt(i);
        }

        protected void ReverseItems()
        {
            ReverseItems(0, ItemCount);
        }

        protected void ReverseItems(int index, int count)
        {
            var items = Snapshot();
            items.Reverse(index, count);
            WriteBack(items, index, count);
        }

        protected void SortItems()
        {
            // A null comparer makes List<T>.Sort use Comparer<T>.Default.
            SortItems(0, ItemCount, null);
        }

        protected void SortItems(IComparer<T> comparer)
        {
            SortItems(0, ItemCount, comparer);
        }

        protected void SortItems(int index, int count, IComparer<T> comparer)
        {
            var items = Snapshot();
            items.Sort(index, count, comparer);
            WriteBack(items, index, count);
        }

        protected void SortItems(Comparison<T> comparison)
        {
            var items = Snapshot();
            items.Sort(comparison);
            // The whole list is written back, since a Comparison sorts every item.
            WriteBack(items, 0, items.Count);
        }

        /// <summary>
        /// The storage belongs to EnumerableBase and is not reachable here, so there is nothing to trim.
        /// </summary>
        protected void TrimExcessItems()
        {
        }

        /// <summary>
        /// Reads every item through GetItem, so a derived class's hook decides what each position
        /// holds.
        /// </summary>
        private List<T> Snapshot()
        {
            var count = ItemCount;
            var result = new List<T>(count);
            for (var i = 0; i < count; i++)
                result.Add(GetItem(i));
            return result;
        }

        private void WriteBack(List<T> items, int index, int count)
        {
            // Every position in the range is set, even if its item did not move, so each gets
            // exactly one SetItem call.
            for (var i = index; i < index + count; i++)
                SetItem(i, items[i]);
        }
    }
}
