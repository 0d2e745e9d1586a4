namespace System.Collections.Generic
{
    /// <summary>Basic non-generic <see cref="System.Collections.ICollection"/> implementation built on <see cref="EnumerableBase"/>.</summary>
    public abstract class CollectionBase : EnumerableBase, ICollection
    {
        /// <summary>
        /// Initializes a new instance of the CollectionBase class.
        /// </summary>
        protected CollectionBase() { }


        /// <summary>
        /// Initializes a new instance of the CollectionBase class.
        /// </summary>
        /// <param name="comparer">Comparer used for item comparison.</param>
        protected CollectionBase(IEqualityComparer comparer)
            : base(comparer) { }

        /// <summary>
        /// Initializes a new instance of the CollectionBase class that contains elements copied from the specified collection.
        /// </summary>
        /// <param name="collection">The collection whose elements are copied to the new instance.</param>
        protected CollectionBase(IEnumerable collection)
            : base(collection) { }

        /// <summary>
        /// Initializes a new instance of the CollectionBase class that contains elements copied from the specified collection.
        /// </summary>
        /// <param name="collection">The collection whose elements are copied to the new instance.</param>
        /// <param name="comparer">Comparer used for item comparison.</param>
        protected CollectionBase(IEnumerable collection, IEqualityComparer comparer)
            : base(collection, comparer) { }

        /// <summary>
        /// Initializes a new instance of the CollectionBase class that wraps the specified list.
        /// </summary>
        /// <param name="collection">The list used as the underlying storage of the new instance.</param>
        protected CollectionBase(IList collection)
            : base(collection) { }

        /// <summary>
        /// Initializes a new instance of the CollectionBase class that wraps the specified list.
        /// </summary>
        /// <param name="collection">The list used as the underlying storage of the new instance.</param>
        /// <param name="comparer">Comparer used for item comparison.</param>
        protected CollectionBase(IList collection, IEqualityComparer comparer)
            : base(collection, comparer) { }

        /// <summary>
        /// Initializes a new instance of the CollectionBase class that is empty and has the specified initial capacity.
        /// </summary>
        /// <param name="capacity">The number of elements that the new list can initially store.</param>
        protected CollectionBase(int capacity)
            : base(capacity) { }

        /// <summary>
        /// Initializes a new instance of the CollectionBase class that is empty and has the specified initial capacity.
        /// </summary>
        /// <param name="capacity">The number of elements that the new list can initially store.</param>
        /// <param name="comparer">Comparer used for item comparison.</param>
        protected CollectionBase(int capacity, IEqualityComparer comparer)
            : base(capacity, comparer) { }

        /// <summary>
        /// Gets the number of elements actually contained in the collection.
        /// </summary>
        public int Count
        {
            // Reading the count builds the inner list if no earlier call has. For a source that is
            // not a list, this is where it is enumerated and copied.
            get { return ItemCount; }
        }

        /// <summary>
        /// Gets a value indicating whether access to the collection is synchronized.
        /// </summary>
        public bool IsSynchronized
        {
            // This reports the inner list's own flag, not the locking done here. A List<object>
            // store reports false even though its adds and removes are serialized through the
            // private lock.
            get { return ItemsSynchronized; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot
        {
            // Returns the inner list's SyncRoot, which is not the private object the mutators lock
            // on. Locking on this value does not block AddItem, InsertItem, SetItem or the remove
            // and clear methods.
            get { return ItemsSyncRoot; }
        }

        /// <summary>
        /// Copies the elements of the collection to an System.Array, starting at a particular System.Array index.
        /// </summary>
        /// <param name="array">The one-dimensional System.Array that is the destination of the elements copied from the collection. The System.Array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            // Runs outside the lock the mutators use. Checks on the array and index are left to
            // the inner list's CopyTo.
            CopyItemsTo(array, index);
        }
    }
}
