using System;
using System.Collections;
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Collections.Ordered
{
    /// <summary>
    /// An ordered implementation of <see cref="ICollection{T}"/>.
    /// </summary>
    public class OrderedCollection<T> : OrderedEnumerable<T>, ICollection<T>
    {
        // Properties
        /// <summary>
        /// The comparer used to maintain items in the correct order.
        /// </summary>
        /// <value>The comparer used to maintain items in the correct order.</value>
        protected IComparer<T> Comparer
        { get; private set; }

        // Constructors
        /// <summary>
        /// Initializes a new <see cref="OrderedCollection{T}"/> instance. 
        /// </summary>
        public OrderedCollection()
            : base(Comparer<T>.Default)
        { }

        /// <summary>
        /// Initializes a new <see cref="OrderedCollection{T}"/> instance that contains the specified
        /// <paramref name="source"/> items, ordered using the specified <paramref name="comparer"/>.
        /// </summary>
        /// <param name="source">The source items to add to the enumerable.</param>
        /// <param name="comparer">The comparer use to maintain the order of items.</param>
        public OrderedCollection([NotNull] IEnumerable<T> source, [NotNull] IComparer<T> comparer)
            : base(source, comparer)
        { }

        /// <summary>
        /// Initializes a new <see cref="OrderedCollection{T}"/> instance that contains the specified
        /// <paramref name="source"/> items, ordered using the default comparer.
        /// </summary>
        /// <param name="source">The source items to add to the collection.</param>
        public OrderedCollection([NotNull] IEnumerable<T> source)
            : base(source)
        { }

        /// <summary>
        /// Initializes a new <see cref="OrderedCollection{T}"/> instance using the
        /// specified <paramref name="comparer"/>.
        /// </summary>
        /// <param name="comparer">The comparer to use to maintain the order of items.</param>
        public OrderedCollection([NotNull] IComparer<T> comparer)
            : base(comparer)
        { }

        // ICollection<T> Members
        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </summary>
        /// <returns>
        /// The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </returns>
        public int Count
        { get { return ItemCount; } }

        /// <summary>
        /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1"></see> is read-only.
        /// </summary>
        /// <returns>true if the <see cref="T:System.Collections.Generic.ICollection`1"></see> is read-only; otherwise, false.
        /// </returns>
        public bool IsReadOnly
        { get { return ItemsAreIsReadOnly; } }

        /// <summary>
        /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </summary>
        /// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1"></see>.</param>
        /// <exception cref="T:System.NotSupportedException">
        /// The <see cref="T:System.Collections.Generic.ICollection`1"></see> is read-only.
        /// </exception>
        public void Add(T item)
        { AddItem(item); }

        /// <summary>
        /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </summary>
        /// <exception cref="T:System.NotSupportedException">
        /// The <see cref="T:System.Collections.Generic.ICollection`1"></see> is read-only.
        /// </exception>
        public void Clear()
        {
            // Clear reports no result, so the removed items handed back by the base are dropped.
            IEnumerable<T> removedItems;
            // Whether the clear succeeds or is refused is decided by the base; this method ignores
            // the outcome.
            TryClearItems(out removedItems);
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1"></see> contains a
        /// specific value.
        /// </summary>
        /// <returns>
        /// true if the <paramref name="item"/> is found in the
        /// <see cref="T:System.Collections.Generic.ICollection`1"></see>; otherwise, false.
        /// </returns>
        /// <param name="item">
        /// The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </param>
        public bool Contains(T item)
        { return ContainsItem(item); }

        /// <summary>
        /// Copies the elements of the <see cref="T:System.Collections.Generic.ICollection`1"></see> to an
        /// <see cref="T:System.Array"></see>, starting at a particular <see cref="T:System.Array"></see> index.
        /// </summary>
        /// <param name="array">
        /// The one-dimensional <see cref="T:System.Array"></see> that is the destination of the elements
        /// copied from <see cref="T:System.Collections.Generic.ICollection`1"></see>. The
        /// <see cref="T:System.Array"></see> must have zero-based indexing.
        /// </param>
        /// <param name="arrayIndex">
        /// The zero-based index in <paramref name="array"/> at which copying begins.
        /// </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// <paramref name="array"/> is null.
        /// </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// <paramref name="arrayIndex"/> is less than 0.
        /// </exception>
        /// <exception cref="T:System.ArgumentException">
        /// <paramref name="array"/> is multidimensional -or-
        /// <paramref name="arrayIndex"/> is equal to or greater than the length of
        /// <paramref name="array"/> -or- The number of elements in the source
        /// <see cref="T:System.Collections.Generic.ICollection`1"></see>is greater than the available space
        /// from <paramref name="arrayIndex"/> to the end of the destination
        /// <paramref name="array"/>.
        /// </exception>
        public void CopyTo(T[] array, int arrayIndex)
        { CopyItemsTo(array, arrayIndex); }

        /// <summary>
        /// Removes the first occurrence of a specific object from the
        /// <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </summary>
        /// <returns>
        /// true if the <paramref name="item"/> is successfully removed from the
        /// <see cref="T:System.Collections.Generic.ICollection`1"></see>; otherwise, false. This method also
        /// returns false if <paramref name="item"/> is not found in the original
        /// <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </returns>
        /// <param name="item">
        /// The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1"></see>.
        /// </param>
        /// <exception cref="T:System.NotSupportedException">
        /// The <see cref="T:System.Collections.Generic.ICollection`1"></see> is read-only.
        /// </exception>
        public bool Remove(T item)
        {
            // The position the item was removed from is not needed by ICollection.Remove and is
            // thrown away.
            int index;
            // Returns false when the item is not found, as ICollection requires. Removing never
            // breaks the sort order, so no re-sort follows.
            return TryRemoveItem(item, out index);
        }
    }
}
