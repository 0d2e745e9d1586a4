using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    /// <summary>
    /// Represents a collection of objects that can be individually accessed by index. Inserts items based on the specified comparer.
    /// </summary>
    /// <typeparam name="T">The type of elements in the list.</typeparam>
    public class SortedList<T> : IList<T> 
    {
        /// <summary>
        /// Items enter only through Add, which places each one with BinaryInsert and _Comparer.
        /// Insert and the index setter throw, so no caller can put an item at a chosen position.
        /// </summary>
        private List<T> _InternalCollection;
        private IComparer<T> _Comparer;        

        /// <summary>
        /// Initializes a new instance of the <see cref="SortedList{T}"/> class using the specified <see cref="IComparer{T}"/>.
        /// </summary>
        /// <param name="comparer">The object that will be used to insert items.</param>
        public SortedList(IComparer<T> comparer)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            _InternalCollection = new List<T>();
            _Comparer = comparer;
        }

        /// <summary>
        /// Initializes a new intsance of the <see cref="SortedList{T}"/> class with the specified items and uses the default <see cref="IComparer{T}"/>.
        /// </summary>
        /// <param name="items">The IEnumerable that contains the initial items to place in the <see cref="SortedList{T}"/>.</param>
        public SortedList(IEnumerable<T> items)
            : this(items, Comparer<T>.Default)
        {
        }        

        /// <summary>
        /// Initializes a new intsance of the <see cref="SortedList{T}"/> class with the specified items and the specified <see cref="IComparer{T}"/> object.
        /// </summary>
        /// <param name="items">The IEnumerable that contains the initial items to place in the <see cref="SortedList{T}"/>.</param>
        /// <param name="comparer">The object that will be used to insert items.</param>
        public SortedList(IEnumerable<T> items, IComparer<T> comparer) :
            this(comparer)
        {
            // The chained constructor runs first, so a null comparer is reported before a null
            // items argument.
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            foreach (T item in items)
            {
                // Items are added one at a time through Add, so the initial sequence need not be
                // sorted.
                Add(item);
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
	        return GetEnumerator();
        }

        /// <summary>
        /// Adds an item to the collection using a binary search.
        /// </summary>
        public void Add(T item)
        {
            // The insert position is searched over the whole list, from 0 to Count.
            _InternalCollection.BinaryInsert(item, 0, _InternalCollection.Count, _Comparer, true);
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            _InternalCollection.Clear();
        }

        /// <summary>
        /// Determines whether an item is in the collection.
        /// </summary>
        public bool Contains(T item)
        {
            // Contains, IndexOf and Remove go through List<T> with the default equality of T, not
            // _Comparer, and scan linearly. An item the comparer treats as equal may therefore not
            // be found.
            return _InternalCollection.Contains(item);
        }

        /// <summary>
        /// Copies the collection elements to an array.
        /// </summary>
        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the specified item from the collection.
        /// </summary>
        public bool Remove(T item)
        {
            return _InternalCollection.Remove(item);
        }

        /// <summary>
        /// Gets the count of the elements in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _InternalCollection.Count;
            }
        }       

        /// <summary>
        /// Gets a value indicating whether the collection is read only. (Is always false).
        /// </summary>
        bool ICollection<T>.IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        public int IndexOf(T item)
        {
            return _InternalCollection.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index. (This will throw a NotSupportedException).
        /// </summary>
        void IList<T>.Insert(int index, T item)
        {
            // Refused because a caller-chosen index could place an item out of comparer order.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        public void RemoveAt(int index)
        {
            // Removal keeps the remaining items in their existing relative order, so no re-sort is
            // needed.
            _InternalCollection.RemoveAt(index);
        }

        /// <summary>
        /// Gets the element at the specified item. (Setting a value will throw a NotSupportedException).
        /// </summary>
        public T this[int index]
        {
            get
            {
                return _InternalCollection[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }       
    }
}
