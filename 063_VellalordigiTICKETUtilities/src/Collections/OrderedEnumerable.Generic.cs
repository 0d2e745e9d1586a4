using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    /// <summary>
    /// An enumerable collection whose contents remain in the specified order.
    /// </summary>
    /// <typeparam name="T">The type of item in the collection.</typeparam>
    public abstract class OrderedEnumerable<T> : EnumerableBase<T>, IOrderedEnumerable<T>
    {
        // Fields
        private IComparer<T> _Comparer;

        // Constructors
        /// <summary>
        /// Initializes a new <see cref="OrderedEnumerable{T}"/> instance that contains the specified
        /// <paramref name="source"/> items, ordered using the specified <paramref name="comparer"/>.
        /// </summary>
        /// <param name="source">The source items to add to the enumerable.</param>
        /// <param name="comparer">The comparer use to maintain the order of items.</param>
        protected OrderedEnumerable([NotNull] IEnumerable<T> source, [NotNull] IComparer<T> comparer)
            : base(source)
        {
            // Rejecting a null comparer here keeps every later binary search and insert from
            // failing on the first comparison instead.
            if (comparer == null)
            { throw new ArgumentNullException("comparer"); }
            // The comparer is fixed for the lifetime of the instance; changing it afterwards would
            // leave the stored items in an order the binary searches no longer match.
            _Comparer = comparer;
        }

        /// <summary>
        /// Initializes a new <see cref="OrderedEnumerable{T}"/> instance that contains the specified
        /// <paramref name="source"/> items, ordered using the default comparer.
        /// </summary>
        /// <param name="source">The source items to add to the enumerable, if any.</param>
        protected OrderedEnumerable([NotNull] IEnumerable<T> source) :
            this(source, Comparer<T>.Default)
        { }

        /// <summary>
        /// Initializes a new <see cref="OrderedEnumerable{T}"/> instance using the
        /// specified <paramref name="comparer"/>.
        /// </summary>
        /// <param name="comparer">The comparer to use to maintain the order of items.</param>
        protected OrderedEnumerable([NotNull] IComparer<T> comparer)
        {
            // Same guard as the source constructor, because this overload also skips the default
            // comparer.
            if (comparer == null)
            { throw new ArgumentNullException("comparer"); }
            _Comparer = comparer;
        }

        // IOrderedEnumerable<T> Members
        IOrderedEnumerable<T> IOrderedEnumerable<T>.CreateOrderedEnumerable<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer, bool descending)
        { return new OrderedEnumerable<T, TKey>(this, keySelector, comparer, descending); }

        // Methods
        /// <summary>
        /// Called when adding a <paramref name="item "/> to the enumerable.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <returns>The index of the item added.</returns>
        /// <remarks>
        /// The default implementation adds the specified <paramref name="item"/>
        /// to the list in the correct order.
        /// </remarks>
        protected override int AddItem(T item)
        { return InsertItem(item); }

        /// <summary>
        /// Gets an appropriate list to use for the initial items in the collection.
        /// </summary>
        /// <param name="items">The items to get the list from.</param>
        /// <returns>The initial items.</returns>
        /// <remarks>
        /// The default implementation gets an ordered list from the <paramref name="items"/>.
        /// If the specified <paramref name="items "/> is already ordered correctly,
        /// then it is returned. Otherwise, a new ordered list is created from the specified
        /// <paramref name="items"/>.
        /// </remarks>
        protected override IList<T> GetInitialItems(IEnumerable<T> items)
        {
            // The sort happens before the candidate test, so the sorted copy exists even when the
            // caller's list is kept.
            List<T> orderedItems = items.OrderBy(_Comparer).ToList();
            // Only an existing list can be reused in place; any other enumerable always yields the
            // sorted copy.
            IList<T> condidate = items as IList<T>;
            // The caller's list is kept when it is empty or already in comparer order. For
            // example, with the default int comparer, [1, 2, 2, 5] is kept and [3, 1] is replaced
            // by [1, 3]. A kept list is still the caller's object, so later changes the caller
            // makes to it can break the order.
            return ((condidate != null) && ((condidate.Count == 0) || condidate.SequenceEqual(orderedItems.OrderBy(_Comparer))))
                ? condidate
                : orderedItems;
        }

        /// <summary>
        /// When overridden in a derived class, gets the index of the
        /// specified <paramref name="item"/>.
        /// </summary>
        /// <param name="item">The item to get the index for.</param>
        /// <returns>The index of the specified <paramref name="item"/>.</returns>
        /// <remarks>
        /// The default implementation performs a binary search to get the index.
        /// </remarks>
        protected override int IndexOfItem(T item)
        { return ((Func<int, T>)GetItem).BinaryIndexOf(item, 0, ItemCount, _Comparer); }

        /// <summary>
        /// Called when inserting an <paramref name="item"/> into the collection.
        /// </summary>
        /// <param name="index">
        /// The index of the item before the change, or -1 if a new item is being inserted (or added).
        /// </param>
        /// <param name="item">The item being inserted.</param>
        /// <remarks>
        /// The default implementation ignores the specified <paramref name="index"/>
        /// and just inserts the item in the correct place in the collection.
        /// </remarks>
        protected override void InsertItem(int index, T item)
        { InsertItem(item); }

        /// <summary>
        /// Inserts an <paramref name="item"/> into the enumerable.
        /// </summary>
        /// <param name="item">The item to insert.</param>
        /// <returns>The index of the item inserted.</returns>
        protected virtual int InsertItem(T item)
        {
            // Passing true asks for the insert position among equal items, so duplicates are
            // allowed. The index depends only on the comparer, never on a position the caller
            // asked for.
            int index = ((Func<int, T>)GetItem).GetBinaryInsertIndex(item, 0, ItemCount, _Comparer, true);
            // The base insert receives the computed position, so the list stays sorted after every
            // add.
            base.InsertItem(index, item);
            return index;
        }

        /// <summary>
        /// Called when setting the <paramref name="item"/> at a specific
        /// <paramref name="index">location</paramref> in the collection..
        /// </summary>
        /// <param name="index">
        /// The index to set the <paramref name="item"/> at.
        /// </param>
        /// <param name="item">
        /// The item to set.
        /// </param>
        /// <returns>
        /// The item that was at the specified <paramref name="index"/>.
        /// </returns>
        protected override T SetItem(int index, T item)
        { throw new NotSupportedException(); }
    }
}
