namespace System.Windows
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Represents a mutable collection of TextDecoration objects.
    /// </summary>
    public sealed class TextDecorationCollection : IList, ICollection, IList<TextDecoration>, ICollection<TextDecoration>, IEnumerable<TextDecoration>
    {
        /// <summary>
        /// Instantiates a new instance of a TextDecorationCollection.
        /// </summary>
        public TextDecorationCollection()
        {
            Collection = new List<TextDecoration>();
        }

        /// <summary>
        /// Instantiates a new instance of a TextDecorationCollection with the specified capacity.
        /// </summary>
        /// <param name="capacity">
        /// The capacity.
        /// </param>
        public TextDecorationCollection(int capacity)
        {
            Collection = new List<TextDecoration>(capacity);
        }

        /// <summary>
        /// Instantiates a new instance of a TextDecorationCollection with the specified item collection.
        /// </summary>
        /// <param name="collection">
        /// The item collection.
        /// </param>
        public TextDecorationCollection(IEnumerable<TextDecoration> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            // Every item is checked before any storage is created, so a null anywhere rejects the
            // whole input and no partial collection results.
            foreach (var item in collection)
            {
                if (item == null)
                {
                    throw new ArgumentException("item is null");
                }
            }

            // The list is built from the same sequence that was just checked, so the sequence is
            // enumerated twice; a source that yields different items on a second pass is not
            // rechecked.
            Collection = new List<TextDecoration>(collection);
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            Collection.Clear();
            Version++;
        }

        /// <summary>
        /// Removes item at index.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        public void RemoveAt(int index)
        {
            Collection.RemoveAt(index);
            Version++;
        }

        /// <summary>
        /// Gets the numbers of elements contained in the TextDecorationCollection.
        /// </summary>
        public int Count
        {
            get
            {
                return Collection.Count;
            }
        }

        bool IList.IsReadOnly
        {
            get
            {
                return ((IList)Collection).IsReadOnly;
            }
        }

        bool IList.IsFixedSize
        {
            get
            {
                return ((IList)Collection).IsFixedSize;
            }
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }

            set
            {
                // A value that is not a TextDecoration throws InvalidCastException here, and a
                // null reaches the typed setter and throws ArgumentException.
                this[index] = Convert(value);
            }
        }

        int IList.Add(object value)
        {
            Add(Convert(value));
            // Add always appends, so the new item's index is the count minus one.
            return Count - 1;
        }

        bool IList.Contains(object value)
        {
            // Non-TextDecoration values become null, and the list never holds null, so they report
            // as absent.
            return Contains(value as TextDecoration);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf(value as TextDecoration);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, Convert(value));
        }

        void IList.Remove(object value)
        {
            // A value of another type becomes null, is not found, and is silently ignored.
            Remove(value as TextDecoration);
        }

        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            // For example, 3 items with arrayIndex 8 need an array of at least 11 slots.
            if (arrayIndex < 0 || (arrayIndex + Collection.Count) > array.Length)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            if (array.Rank != 1)
            {
                throw new ArgumentException("Bad Rank");
            }

            try
            {
                // Items are copied one by one through SetValue so that arrays of a different
                // element type are accepted when each item fits, such as an object array.
                for (int i = Collection.Count, j = 0; j < i; j++)
                {
                    array.SetValue(Collection[j], arrayIndex + j);
                }
            }
            catch (InvalidCastException e)
            {
                throw new ArgumentException("Bad Dest Array", e);
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                return ((ICollection)Collection).IsSynchronized;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                // The collection itself is the lock object, so external code locking SyncRoot and
                // code locking this instance share one lock.
                return this;
            }
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator for this TextDecorationCollection.
        /// </summary>
        public IEnumerator<TextDecoration> GetEnumerator()
        {
            return Collection.GetEnumerator();
        }

        /// <summary>
        /// Adds the specified TextDecoration to this TextDecorationCollection.
        /// </summary>
        /// <param name="item">
        /// The TextDecoration to add to the end of the TextDecorationCollection.
        /// </param>
        public void Add(TextDecoration item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            Collection.Add(item);
            Version++;
        }

        /// <summary>
        /// Returns a value indicating whether this TextDecorationCollection contains the specified TextDecoration.
        /// </summary>
        /// <param name="item">
        /// The TextDecoration to locate in TextDecorationCollection.
        /// </param>
        public bool Contains(TextDecoration item)
        {
            return Collection.Contains(item);
        }

        /// <summary>
        /// Returns the index of the specified TextDecoration in the TextDecorationCollection.
        /// </summary>
        /// <param name="item">
        /// The TextDecoration to locate in TextDecorationCollection.
        /// </param>
        public int IndexOf(TextDecoration item)
        {
            return Collection.IndexOf(item);
        }

        /// <summary>
        /// Inserts the specified TextDecoration in this TextDecorationCollection at the specified location.
        /// </summary>
        /// <param name="index">
        /// Specifies the zero-based index of this location where the TextDecoration item will be inserted
        /// </param>
        /// <param name="item">
        /// The TextDecoration to insert in the TextDecorationCollection.
        /// </param>
        public void Insert(int index, TextDecoration item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            Collection.Insert(index, item);
            Version++;
        }

        /// <summary>
        /// Removes the specified TextDecoration from the TextDecorationCollection.
        /// </summary>
        /// <param name="item">
        /// The TextDecoration to remove from the Collection.
        /// </param>
        public bool Remove(TextDecoration item)
        {
            // Only the first matching occurrence is removed when the same item appears more than
            // once.
            var index = IndexOf(item);
            if (index >= 0)
            { 
                Collection.RemoveAt(index);
                Version++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets or sets the TextDecoration at the specified index.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        public TextDecoration this[int index]
        {
            get
            {
                return Collection[index];
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentException("Value is null");
                }

                // Version is bumped even when the same reference is stored again, so enumerators
                // or caches keyed on Version treat any indexer set as a change.
                if (!object.ReferenceEquals(Collection[index], value))
                {
                    Collection[index] = value;
                }

                Version++;
            }
        }

        /// <summary>
        /// Copies the TextDecoration contained in the TextDecorationCollection to the specified
        /// TextDecoration array
        /// </summary>
        /// <param name="array">
        /// An array of TextDecoration objects.
        /// </param>
        /// <param name="arrayIndex">
        /// Specifies the index of the location in the array to begin copying data.
        /// </param>
        public void CopyTo(TextDecoration[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (arrayIndex < 0 || (arrayIndex + Collection.Count) > array.Length)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            Collection.CopyTo(array, arrayIndex);
        }

        bool ICollection<TextDecoration>.IsReadOnly
        {
            get
            {
                return ((ICollection<TextDecoration>)Collection).IsReadOnly;
            }
        }

        /// <summary>
        /// Returns a deep copy of this TextDecorationCollection.
        /// </summary>
        public TextDecorationCollection Clone()
        {
            // Each item is cloned and the result goes through the validating constructor, so the
            // copy shares no TextDecoration instances with this collection.
            return new TextDecorationCollection(Collection.Select(x => x.Clone()).ToArray());
        }
        
        /// <summary>
        /// Gets the empty instance.
        /// </summary>
        internal static TextDecorationCollection Empty
        {
            get
            {
                // The shared empty instance is created lazily without locking; two threads may
                // each build one, and only the last assignment is kept.
                if (_Empty == null)
                {
                    // This instance is mutable like any other, so callers that add to it change
                    // what every later reader of Empty sees.
                    var t = new TextDecorationCollection();
                    _Empty = t;
                }

                return _Empty;
            }
        }

        private static TextDecoration Convert(object value)
        {
            return (TextDecoration)value;
        }
        
        internal List<TextDecoration> Collection;
        
        internal uint Version;
        
        private static TextDecorationCollection _Empty;
    }
}
