namespace Vellalor.digiTICKET.Utilities.Collections
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    
    #endregion

    /// <summary>
    /// A base class that extends the functionality of a generic enumerable data structure.
    /// </summary>
    /// 
    /// <typeparam name="T">
    /// The type of the elements in the list.</typeparam>
    public abstract partial class ListBase<T> : EnumerableBase<T>, IList<T>, System.Collections.IList
    {
        #region Instance Fields

        /// <summary>
        /// This is a private lock object returned through ICollection.SyncRoot, so outside code can
        /// lock on the list without locking the list itself.
        /// </summary>
        private object _SyncRoot = new object();

        #endregion

        #region Constructors

        /// <overloads>
        /// Initializes a new instance of the <see cref="ListBase{T}"/> class.
        /// </overloads>
        /// 
        /// <summary>
        /// Initializes a new empty instance of the <see cref="ListBase{T}"/> class.
        /// </summary>
        protected ListBase() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListBase{T}"/> class that contains
        /// elements copied from the specified collection.
        /// </summary>
        /// 
        /// <param name="collection">
        /// The enumerable collection whose elements are copied to the new list.</param>
        protected ListBase(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Initializes a new empty instance of the <see cref="ListBase{T}"/> class using
        /// the specified intial capacity.
        /// </summary>
        /// 
        /// <param name="capacity">
        /// The initial capacity of the underlying storage.</param>
        protected ListBase(int capacity) : base(capacity)
        {
        }

        #endregion

        #region System.Collections.IList Implementation

        /// <summary>
        /// Each non-generic member casts object to T. A value of the wrong type throws
        /// InvalidCastException, and null throws NullReferenceException when T is a value type.
        /// </summary>
        void System.Collections.IList.Remove(object value)
        {
            this.Remove((T)value);
        }

        object System.Collections.IList.this[int index]
        {
            get { return GetItemAt(index); }
            set { SetItemAt(index, (T)value); }
        }

        int System.Collections.IList.Add(object value)
        {
            this.Add((T)value);
            // This assumes Add always appends at the end; an override of Add that inserts
            // elsewhere would make the returned index wrong.
            return this.Count - 1;
        }

        bool System.Collections.IList.Contains(object value)
        {
            return this.Contains((T)value);
        }

        int System.Collections.IList.IndexOf(object value)
        {
            return this.IndexOf((T)value);
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            this.Insert(index, (T)value);
        }

        /// <summary>
        /// This goes straight to CopyItemsTo with the untyped array, so the element-type check is
        /// left to the base class.
        /// </summary>
        void System.Collections.ICollection.CopyTo(Array array, int index)
        {
            this.CopyItemsTo(array, index);
        }

        object System.Collections.ICollection.SyncRoot
        {
            get { return this._SyncRoot; }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            // IsSynchronized reports CollectionIsReadOnly, not whether any locking takes place.
            get { return CollectionIsReadOnly; }
        }

        bool System.Collections.IList.IsFixedSize
        {
            // The list is never fixed-size, which tells non-generic callers that Add and Remove
            // are allowed.
            get { return false; }
        }

        #endregion

        #region System.Collections.Generic.IList<T> Implementation

        /// <summary>
        /// IndexOf and Contains are not virtual, while the mutating members are, so subclasses can
        /// intercept writes but not lookups.
        /// </summary>
        public int IndexOf(T item)
        {
            return IndexOfItem(item);
        }

        /// <summary>
        /// Insert, RemoveAt, the indexer, Add, Clear and Remove are virtual so a subclass can add
        /// validation or notification; the range operations below call the base helpers directly
        /// and skip those overrides.
        /// </summary>
        public virtual void Insert(int index, T item)
        {
            InsertItem(index, item);
        }

        public virtual void RemoveAt(int index)
        {
            RemoveItemAt(index);
        }

        public virtual T this[int index]
        {
            get { return GetItemAt(index); }
            set { SetItemAt(index, value); }
        }

        #endregion

        #region System.Collections.Generic.ICollection<T> Implementation

        public virtual void Add(T item)
        {
            AddItem(item);
        }

        public virtual void Clear()
        {
            ClearItems();
        }

        public bool Contains(T item)
        {
            return ContainsItem(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            CopyItemsTo(array, arrayIndex);
        }

        public virtual bool Remove(T item)
        {
            return RemoveItem(item);
        }

        public int Count
        {
            get { return ItemCount; }
        }

        /// <summary>
        /// This is always false at this level, even though the base class exposes
        /// CollectionIsReadOnly.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion

        #region List Members

        /// <summary>
        /// Adds the elements of the specified collection to the end of the list.
        /// </summary>
        /// 
        /// <param name="collection">
        /// The collection whose elements are added to the end of the list.</param>
        /// 
        /// <exception cref="ArgumentNullException">
        /// <paramref name="collection"/> is a <see langword="null"/> reference.</exception>
        public virtual void AddRange(IEnumerable<T> collection)
        {
            // AddRange goes to AddItems directly, not through the virtual Add, so overrides of Add
            // do not see items added in bulk.
            AddItems(collection);
        }

        /// <summary>
        /// Returns the elements of the list in a read-only collection.
        /// </summary>
        /// 
        /// <returns>
        /// A reference to a new read-only collection that wraps the list.</returns>
        public ReadOnlyCollection<T> AsReadOnly()
        {
            // The read-only view wraps the list rather than copying it, so later changes to the
            // list show through it.
            return ItemsAsReadOnly();
        }

        /// <overloads>
        /// Searches a sorted list for a specified item.
        /// </overloads>
        /// 
        /// <summary>
        /// Searches a range of sorted elements for a specified item using the 
        /// specified comparer and returns the index of the element, if the element
        /// is located in the list; otherwise, -1.
        /// </summary>
        /// 
        /// <param name="index">
        /// The starting zero-based position of the range to search in.</param>
        /// 
        /// <param name="count">
        /// The number of elements in the range to search.</param>
        /// 
        /// <param name="item">
        /// The item to search for. The value can be a null reference if elements can 
        /// be null in <typeparamref name="T"/></param>
        /// 
        /// <param name="comparer">
        /// The generic comparer to use when comparing elements, or a null reference 
        /// to use the default generic comparer for <typeparamref name="T"/>.</param>
        /// 
        /// <returns>
        /// The zero-based index of <paramref name="item"/> in the list, if <paramref name="item"/> 
        /// is located in the range within the list; otherwise, -1.</returns>
        /// 
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para>
        /// <paramref name="index"/> is less than 0 or greater than the number of elements 
        /// in list.</para>
        /// 
        /// <para>-or-</para>
        /// 
        /// <para>
        /// <para><paramref name="count"/> is less than 0 or index + count is greater than
        /// the number of elements in list.</para></para></exception>
        public int BinarySearch(int index, int count, T item, IComparer<T> comparer)
        {
            // The list must already be sorted with the same comparer for the result to mean
            // anything; the search does not sort.
            return BinarySearchFor(index, count, item, comparer);
        }

        /// <summary>
        /// Searches the entire sorted list for a specified item using the 
        /// default comparer and returns the index of the element, if the element
        /// is located in the list; otherwise, -1.
        /// </summary>
        /// 
        /// <param name="item">
        /// The item to search for. The value can be a null reference if elements can 
        /// be null in <typeparamref name="T"/></param>
        /// 
        /// <returns>
        /// The zero-based index of <paramref name="item"/> in the list, if <paramref name="item"/> 
        /// is located in the range within the list; otherwise, -1.</returns>
        public int BinarySearch(T item)
        {
            return BinarySearchFor(item);
        }

        /// <summary>
        /// Searches the entire sorted list for a specified item using the 
        /// specified comparer and returns the index of the element, if the element
        /// is located in the list; otherwise, -1.
        /// </summary>
        /// 
        /// <param name="item">
        /// The item to search for. The value can be a null reference if elements can 
        /// be null in <typeparamref name="T"/></param>
        /// 
        /// <param name="comparer">
        /// The generic comparer to use when comparing elements, or a null reference 
        /// to use the default generic comparer for <typeparamref name="T"/>.</param>
        /// 
        /// <returns>
        /// The zero-based index of <paramref name="item"/> in the list, if <paramref name="item"/> 
        /// is located in the range within the list; otherwise, -1.</returns>
        public int BinarySearch(T item, IComparer<T> comparer)
        {
            return BinarySearchFor(item, comparer);
        }

        /// <summary>
        /// Converts the elements in the list to another type.
        /// </summary>
        /// 
        /// <typeparam name="TOutput">
        /// The type of the element of the new list.</typeparam>
        /// 
        /// <param name="converter">
        /// A converter delegate that converts each element from T to TOutput.</param>
        /// 
        /// <returns>
        /// A list of the target type containing the converted elements from the 
        /// source list.</returns>
        public List<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter)
        {            
            // The result is a new List<TOutput>, so changes to it do not affect this list.
            return ConvertAllItems(converter);
        }

        /// <summary>
        /// Performs the specified action on each element of the list.
        /// </summary>
        /// 
        /// <param name="action">
        /// The action delegate to call for each element of the list.</param>
        public void ForEach(Action<T> action)
        {
            ForEachItem(action);
        }

        /// <summary>
        /// Creates a copy of a range of items in the list.
        /// </summary>
        /// 
        /// <param name="index">
        /// The starting zero-based position of the range to copy from.</param>
        /// 
        /// <param name="count">
        /// The number of elements in the range to copy from.</param>
        /// 
        /// <returns>
        /// The copy of the specified range.</returns>
        /// 
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para>
        /// <paramref name="index"/> is less than 0 or greater than the number of elements 
        /// in list.</para>
        /// 
        /// <para>-or-</para>
        /// 
        /// <para>
        /// <paramref name="count"/> is less than 0 or index + count is greater than
        /// the number of elements in list.</para></exception>
        public List<T> GetRange(int index, int count)
        {
            // The range is returned as a new List<T>, not as a view over this list.
            return GetItems(index, count);
        }

        #region "Operation: IndexOf"

        /// <overloads>
        /// Returns the index of the first occurrence of an item in a list.
        /// </overloads>
        /// 
        /// <summary>
        /// Returns the index of the first occurrence of an item starting at a particular
        /// index and continuing for a particular number of items
        /// </summary>
        /// 
        /// <param name="item">
        /// The item to find.</param>
        /// 
        /// <param name="index">
        /// The index to start searching from.</param>
        /// 
        /// <param name="count">
        /// The number of items to search through.</param>
        /// 
        /// <returns>
        /// The zero-based index of the first occurrence of item, if it is found; 
        /// otherwise, -1.</returns>
        /// 
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para>
        /// <paramref name="index"/> is less than 0 or greater than the number of elements 
        /// in list.</para>
        /// 
        /// <para>-or-</para>
        /// 
        /// <para>
        /// <paramref name="count"/> is less than 0 or index + count is greater than
        /// the number of elements in list.</para></exception>
        public int IndexOf(T item, int index, int count)
        {
            return IndexOfItem(item, index, count);
        }

        #endregion

        /// <summary>
        /// Inserts the elements of a collection into the list at the specified index.
        /// </summary>
        /// 
        /// <param name="index">
        /// The zero-based index at which the elements should be inserted.</param>
        /// 
        /// <param name="collection">
        /// The collection of elements to insert.</param>
        /// 
        /// <exception cref="ArgumentNullException">
        /// <paramref name="collection"/> is a <see langword="null"/> reference.</exception>
        public void InsertRange(int index, IEnumerable<T> collection)
        {
            // Like AddRange, InsertRange skips the virtual Insert, so subclass hooks on single
            // inserts do not run for bulk inserts.
            InsertItems(index, collection);
        }

        #region "Operation: LastIndexOf"

        /// <overloads>
        /// Returns the index of the last occurrence of a specified item in the list.
        /// </overloads>
        /// 
        /// <summary>
        /// Returns the index of the last occurrence of a specified item in the list.
        /// </summary>
        /// 
        /// <param name="item">
        /// The item to find.</param>
        /// 
        /// <returns>
        /// The zero-based index of the last occurrence of item, if it is found; 
        /// otherwise, -1.</returns>
        public int LastIndexOf(T item)
        {
            return LastIndexOfItem(item);
        }

        /// <summary>
        /// Returns the index of the last occurrence of a specified item in the list,
        /// starting from and including the item at the specified index and working
        /// from the end of the list.
        /// </summary>
        /// 
        /// <param name="item">
        /// The item to find.</param>
        /// 
        /// <param name="index">
        /// The index to start searching from.</param>
        /// 
        /// <returns>
        /// The zero-based index of the last occurrence of item, if it is found; 
        /// otherwise, -1.</returns>
        /// 
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="index"/> is less than 0 or greater than the number of elements 
        /// in list.</exception>
        public int LastIndexOf(T item, int index)
        {
            return LastIndexOfItem(item, index);
        }

        /// <summary>
        /// Returns the index of the last occurrence of a specified item in the list,
        /// inspecting a particular number of items in the list starting from and 
        /// including the specified index and working from the end of the list.
        /// </summary>
        /// 
        /// <param name="item">
        /// The item to find.</param>
        /// 
        /// <param name="index">
        /// The index to start searching from.</param>
        /// 
        /// <param name="count">
        /// The number of items to search through.</param>
        /// 
        /// <returns>
        /// The zero-based index of the last occurrence of item, if it is found; 
        /// otherwise, -1.</returns>
        /// 
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para>
        /// <paramref name="index"/> is less than 0 or greater than the number of elements 
        /// in list.</para>
        /// 
        /// <para>-or-</para>
        /// 
        /// <para>
        /// <paramref name="count"/> is less than 0 or index + count is greater than
        /// the number of elements in list.</para></exception>
        public int LastIndexOf(T item, int index, int count)
        {
            return LastIndexOfItem(item, index, count);
        }

        #endregion

        #region "Operation: Remove"

        /// <summary>
        /// Removes all the elements that match the specified predicate.
        /// </summary>
        /// 
        /// <param name="match">
        /// The <see cref="Predicate{T}"/> delegate that defines the conditions of 
        /// the elements to remove.</param>
        /// 
        /// <returns>
        /// The number of elements removed from the list.</returns>
        public int RemoveAll(Predicate<T> match)
        {
            // Removed items bypass the virtual Remove, so overrides of Remove are not called for
            // predicate removals.
            return RemoveItems(match);
        }

        /// <summary>
        /// Removes a range of elements from the list.
        /// </summary>
        /// 
        /// <param name="index">
        /// The zero-based starting index of the range of elements to remove.</param>
        /// 
        /// <param name="count">
        /// The number of elements to remove.</param>
        public void RemoveRange(int index, int count)
        {
            // Like RemoveAll, this removes through the base helper rather than the virtual
            // RemoveAt.
            RemoveItems(index, count);
        }
        #endregion

        /// <overloads>
        /// Reverses the order of the elements in the list.
        /// </overloads>
        /// 
        /// <summary>
        /// Reverses the order of the elements in the entire list.
        /// </summary>
        public void Reverse()
        {
            ReverseItems();
        }

        /// <summary>
        /// Reverses the order of the elements in the specified range.
        /// </summary>
        /// 
        /// <param name="index">
        /// The zero-based starting index of the range to reverse.</param>
        /// 
        /// <param name="count">
        /// The number of elements in the range to reverse.</param>
        public void Reverse(int index, int count)
        {
            ReverseItems(index, count);
        }

        /// <overloads>
        /// Sorts the elements in a range or the entire list.
        /// </overloads>
        /// 
        /// <summary>
        /// Sorts the elements in the entire list using the default comparer.
        /// </summary>
        public void Sort()
        {
            // The sorts rearrange items in place without going through the virtual indexer setter,
            // so subclass hooks on that setter do not fire.
            SortItems();
        }

        /// <summary>
        /// Sorts the elements in the entire list using the specified comparer.
        /// </summary>
        /// 
        /// <param name="comparer">
        /// The comparer to use when comparing the elements in the list.</param>
        public void Sort(IComparer<T> comparer)
        {
            SortItems(comparer);
        }

        /// <summary>
        /// Sorts the elements in a range of the list using the specified comparer.
        /// </summary>
        /// 
        /// <param name="index">
        /// The index of the range of items to sort.</param>
        /// 
        /// <param name="count">
        /// The number of items in the range to sort.</param>
        /// 
        /// <param name="comparer">
        /// The comparer to use when comparing the elements in the list.</param>
        /// 
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para>
        /// <paramref name="index"/> is less than 0 or greater than the number of elements 
        /// in list.</para>
        /// 
        /// <para>-or-</para>
        /// 
        /// <para>
        /// <paramref name="count"/> is less than 0 or index + count is greater than
        /// the number of elements in list.</para></exception>
        public void Sort(int index, int count, IComparer<T> comparer)
        {
            SortItems(index, count, comparer);
        }

        /// <summary>
        /// Sorts the elements in the entire list using the specified comparison.
        /// </summary>
        /// 
        /// <param name="comparison">
        /// The comparison delegate to use when comparing the elements in the list.</param>
        public void Sort(Comparison<T> comparison)
        {
            SortItems(comparison);
        }

        /// <summary>
        /// Sets the capacity to the actual number of elements in the list
        /// if that value is less than the current capacity.
        /// </summary>
        public void TrimExcess()
        {
            // This only shrinks the underlying storage; Count and the contents stay the same.
            TrimExcessItems();
        }

        #endregion
    }
}
