namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    using System;
    using System.Collections;
    

    using Vellalor.digiTICKET.Utilities;


    ///<summary>Provides extensibility for component adapters.</summary>
    class NonInsertingList : IList
    {
        /// <summary>
        /// Only a weak reference to the wrapped list is held, so this adapter does not keep the
        /// list alive by itself.
        /// </summary>
        WeakValue<IList> _WeakList;


        protected virtual IList BaseList
        {
            get
            {
                // The protected parameterless constructor leaves the weak reference unset; a
                // derived class must override BaseList or every member throws here.
                if (_WeakList == null)
                    throw new InvalidOperationException();

                // Once the wrapped list has been collected, this may return null and the calling
                // member then fails with a null reference.
                return _WeakList.Value;
            }
        }


        protected NonInsertingList()
        {
        }

        ///<summary>Initializes a new instance of the <see cref="NonInsertingList"/> class.</summary>
        ///<param name="baseList">Base list.</param>
        public NonInsertingList(IList baseList)
        {
            if (baseList == null)
                throw new ArgumentNullException("baseList");

            _WeakList = new Vellalor.digiTICKET.Utilities.WeakValue<IList>(baseList);
        }


        #region IList Members

        ///<summary>Determines the index of a specific item in the IList.</summary>
        ///<param name="value">Value to find.</param>
        ///<returns>The index of value if found in the list; otherwise, -1.</returns>
        public int IndexOf(object value)
        {
            return BaseList.IndexOf(value);
        }


        ///<summary>Inserts an item to the IList at the specified index.</summary>
        ///<param name="index">Index.</param>
        ///<param name="value">Value.</param>
        public void Insert(int index, object value)
        {
            // The base list's own Insert is never called; items from the index onward are removed
            // and added again so only Add and RemoveAt are used.
            var tailList = new System.Collections.Generic.List<object>();
            var list = BaseList;
            // Example: inserting X at 1 into [A, B, C] removes B and C into the tail, adds X, then
            // adds B and C back, giving [A, X, B, C].
            while (list.Count > index)
            {
                tailList.Add(list[index]);
                list.RemoveAt(index);
            }
            // An index at or past Count leaves the tail empty, so the value is simply appended
            // instead of failing.
            list.Add(value);
            foreach (var item in tailList)
            {
                list.Add(item);
            }
        }


        ///<summary>Removes the first occurrence of a specific object from the IList.</summary>
        ///<param name="value">Value.</param>
        public void Remove(object value)
        {
            BaseList.Remove(value);
        }


        ///<summary>Gets or sets the element at the specified index.</summary>
        ///<param name="index">Index.</param>
        ///<returns>The element at the specified index.</returns>
        public object this[int index]
        {
            get
            {
                return BaseList[index];
            }
            set
            {
                // The setter is a remove followed by an insert, so the list briefly holds one item
                // fewer and observers see two separate changes.
                RemoveAt(index);
                Insert(index, value);
            }
        }


        ///<summary>Determines whether the IList contains a specific value.</summary>
        ///<param name="value">Value to find.</param>
        ///<returns>true if value is found in the IList; otherwise, false.</returns>
        public bool Contains(object value)
        {
            return BaseList.Contains(value);
        }

        ///<summary>Adds an item to the IList.</summary>
        ///<param name="value">Value to add.</param>
        ///<returns>The position into which the new element was inserted, or -1 to indicate that the item was not inserted into the collection.</returns>
        public int Add(object value)
        {
            return BaseList.Add(value);
        }


        ///<summary>Removes all items from the NonInsertingList.</summary>
        public void Clear()
        {
            BaseList.Clear();
        }


        ///<summary>Removes the IList item at the specified index.</summary>
        ///<param name="index">Index of item to remove.</param>
        public void RemoveAt(int index)
        {
            BaseList.RemoveAt(index);
        }


        ///<summary>Gets a value indicating whether the IList is read-only.</summary>
        ///<returns>
        ///	<para>true if the IList is read-only, in which case its elements cannot be changed;</para>
        ///	<para>otherwise, false.</para>
        ///</returns>
        public bool IsReadOnly
        {
            get
            {
                return BaseList.IsReadOnly;
            }
        }


        ///<summary>Gets a value indicating whether the NonInsertingList is a fixed size.</summary>
        ///<returns>
        ///	<para>true if the NonInsertingList is a fixed size,</para>
        ///	<para>otherwise, false.</para>
        ///</returns>
        public bool IsFixedSize
        {
            get
            {
                return BaseList.IsFixedSize;
            }
        }

        #endregion


        #region ICollection Members

        ///<summary>Gets a value indicating whether access to the NonInsertingList is synchronized (thread safe).</summary>
        ///<returns>true if access to the NonInsertingList is synchronized (thread safe); otherwise, false.</returns>
        public bool IsSynchronized
        {
            get
            {
                return BaseList.IsSynchronized;
            }
        }


        ///<summary>Gets the number of elements contained in the NonInsertingList.</summary>
        ///<returns>The number of elements contained in the NonInsertingList.</returns>
        public int Count
        {
            get
            {
                return BaseList.Count;
            }
        }


        ///<summary>Copies the entire NonInsertingList to a compatible one-dimensional Array, starting at the specified index of the target array.</summary>
        ///<param name="array">The one-dimensional Array that is the destination of the elements copied from NonInsertingList. The Array must have zero-based indexing.</param>
        ///<param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            BaseList.CopyTo(array, index);
        }


        ///<summary>Gets an object that can be used to synchronize access to the NonInsertingList.</summary>
        ///<returns>An object that can be used to synchronize access to the NonInsertingList</returns>
        public object SyncRoot
        {
            get
            {
                return BaseList.SyncRoot;
            }
        }

        #endregion


        #region IEnumerable Members

        ///<summary>Returns an enumerator that iterates through the NonInsertingList.</summary>
        ///<returns>An <see cref="IEnumerator"/> for the NonInsertingList.</returns>
        public IEnumerator GetEnumerator()
        {
            return BaseList.GetEnumerator();
        }
        #endregion
    }
}
