using System.Collections;
using System.Native;

namespace System.Collections.Generic
{
    // IList implementation to be derived by generic CollectionBase inheritors.
    public abstract class ListBase : CollectionBase, IList
    {
        /// <summary>
        ///     Any custom model inheriting from ListBase will derive from this parameterless 
        ///     constructor.
        /// </summary>
        protected ListBase() : base()
        {
            // do nothing.
        }
		
        /// <param>
        ///     <name>comparer</name>
        ///     <type>IEqualityComparer</type>
        ///     <description>
        ///         The model element to be used to evaluate if two elements are equal.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Any custom model inheriting from ListBase will derive from this constructor with the 
        ///     specified IEqualityComparer.
        /// </summary>
        protected ListBase(IEqualityComparer comparer) : base(comparer)
        {
            // do nothing.
        }
		
        /// <param>
        ///     <name>collection</name>
        ///     <type>IEnumerable</type>
        ///     <description>
        ///         An enumeration of elements which will be added to the list.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Any custom model inheriting from ListBase will derive from this constructor 
        ///     with the specified collection.
        /// </summary>
        /// <remarks>
        ///	- This constructor is equivalent to any IList collection constructor.
        /// </remarks>
        protected ListBase(IEnumerable collection) : base(collection)
        {
            // do nothing.
        }
		
        /// <param>
        ///     <name>collection</name>
        ///     <type>IEnumerable</type>
        ///     <description>
        ///         An enumeration of elements which will be added to the list.
        ///     </description>
        /// </param>
        /// <param>
        ///     <name>comparer</name>
        ///     <type>IEqualityComparer</type>
        ///     <description>
        ///         The model element to be used to evaluate if two elements are equal.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Any custom model inheriting from ListBase will derive from this constructor with the 
        ///     specified IEqualityComparer.
        /// </summary>
        /// <remarks>
        ///	- This constructor is equivalent to any IList collection constructor.
        /// </remarks>
        protected ListBase(IEnumerable collection, IEqualityComparer comparer)
            : base(collection, comparer)
        {
            // do nothing.
        }
		
        /// <param>
        ///     <name>collection</name>
        ///     <type>IList</type>
        ///     <description>
        ///         A list of elements which will be added to the list.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Any custom model inheriting from ListBase will derive from this constructor 
        ///     with the specified list.
        /// </summary>
        /// <remarks>
        ///	- This constructor is equivalent to any IList collection constructor.
        /// </remarks>
        protected ListBase(IList collection) : base(collection)
        {
            // do nothing.
        }
		
        /// <param>
        ///     <name>collection</name>
        ///     <type>IList</type>
        ///     <description>
        ///         A list of elements which will be added to the list.
        ///     </description>
        /// </param>
        /// <param>
        ///     <name>comparer</name>
        ///     <type>IEqualityComparer</type>
        ///     <description>
        ///         The model element to be used to evaluate if two elements are equal.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Any custom model inheriting from ListBase will derive from this constructor with the 
        ///     specified IEqualityComparer.
        /// </summary>
        /// <remarks>
        ///	- This constructor is equivalent to any IList collection constructor.
        /// </remarks>
        protected ListBase(IList collection, IEqualityComparer comparer) : base(collection, comparer)
        {
            // do nothing.
        }
		
        /// <param>
        ///     <name>capacity</name>
        ///     <type>int</type>
        ///     <description>
        ///         The initial capacity of the list.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Any custom model inheriting from ListBase will derive from this constructor 
        ///     with the specified list capacity.
        /// </summary>
        /// <remarks>
        ///	- This constructor is equivalent to any IList collection constructor.
        /// </remarks>
        protected ListBase(int capacity) : base(capacity)
        {
            // do nothing.
        }
		
        /// <param>
        ///     <name>capacity</name>
        ///     <type>int</type>
        ///     <description>
        ///         The initial capacity of the list.
        ///     </description>
        /// </param>
        /// <param>
        ///     <name>comparer</name>
        ///     <type>IEqualityComparer</type>
        ///     <description>
        ///         The model element to be used to evaluate if two elements are equal.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Any custom model inheriting from ListBase will derive from this constructor with the 
        ///     specified IEqualityComparer.
        /// </summary>
        /// <remarks>
        ///	- This constructor is equivalent to any IList collection constructor.
        /// </remarks>
        protected ListBase(int capacity, IEqualityComparer comparer)
            : base(capacity, comparer)
        {
            // do nothing.
        }


        /// <summary>
        /// Exposes the base collection's ItemsFixedSize flag through IList; this class keeps no
        /// size state of its own.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                // Always matches the base flag, so derived lists change this answer only through
                // the base.
                return ItemsFixedSize;
            }
        }

        /// <summary>
        /// Exposes the base ItemsAreIsReadOnly flag through IList, so read-only behaviour is
        /// decided by the base collection.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return ItemsAreIsReadOnly;
            }
        }

        /// <param>
        ///     <name>index</name>
        ///     <type>int</type>
        ///     <description>
        ///         The member to set or retrieve.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Gets or sets a specified member.
        /// </summary>
        public object this[int index]
        {
            // Index checks and any read-only enforcement belong to GetItem and SetItem; this
            // indexer adds none.
            get
            {
                return GetItem(index);
            }
            set
            {
                SetItem(index, value);
            }
        }
		
        /// <param>
        ///     <name>value</name>
        ///     <type>object</type>
        ///     <description>
        ///         The value to be inserted.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Inserts an element into the current collection.
        /// </summary>
        public int Add(object value)
        {
            // Returns the index AddItem reports, which IList.Add hands back to its callers.
            return AddItem(value);
        }
		
        /// <summary>
        ///     Removes all elements from the current collection.
        /// </summary>
        public void Clear()
        {
            // Clear has a void IList signature, so the items TryClearItems reports as removed are
            // discarded.
            IEnumerable removedItems;
            // Any success or failure result from the try call is ignored as well; Clear gives
            // callers no signal either way.
            TryClearItems(out removedItems);
        }

        /// <param>
        ///     <name>value</name>
        ///     <type>object</type>
        ///     <description>
        ///         The value to be evaluated.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Indicates whether a specified value is within the current collection.
        /// </summary>
        public bool Contains(object value)
        {
            // Equality follows whatever the base uses, which may be the comparer passed to a
            // constructor.
            return ContainsItem(value);
        }
		
        /// <param>
        ///     <name>value</name>
        ///     <type>object</type>
        ///     <description>
        ///         The value to search for.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Returns the index of the specified element within the collection.
        /// </summary>
        public int IndexOf(object value)
        {
            // IList callers usually expect -1 for a missing value; this returns whatever
            // IndexOfItem reports.
            return IndexOfItem(value);
        }

        /// <param>
        ///     <name>index</name>
        ///     <type>int</type>
        ///     <description>
        ///         The insertion point for the value.
        ///     </description>
        /// </param>
        /// <param>
        ///     <name>value</name>
        ///     <type>object</type>
        ///     <description>
        ///         The value to be inserted.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Insert a value at a specified point in the list.  The index and everything inmediately following it 
        ///     will be shift up as a result.
        /// </summary>
        public void Insert(int index, object value)
        {
            // Bounds checks and the shift of later items are left to InsertItem.
            InsertItem(index, value);
        }
		
        /// <param>
        ///     <name>value</name>
        ///     <type>object</type>
        ///     <description>
        ///         The value to be removed.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Removes the first element in the collection corresponding to the specified value.
        /// </summary>
        public void Remove(object value)
        {
            // Remove has a void IList signature, so the index of the removed item is discarded.
            int removedItemIndex;
            // Callers cannot tell whether the value was found, since any result from the try call
            // is ignored.
            TryRemoveItem(value, out removedItemIndex);
        }

        /// <param>
        ///     <name>index</name>
        ///     <type>int</type>
        ///     <description>
        ///         The index where the item to be removed is located.
        ///     </description>
        /// </param>
        /// <summary>
        ///     Removes the item at the specified index.
        /// </summary>
        public void RemoveAt(int index)
        {
            // Out-of-range indexes are handled however RemoveItemAt handles them; no check is made
            // here.
            RemoveItemAt(index);
        }
    }
}
