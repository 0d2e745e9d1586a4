using System.Linq;

namespace System.Collections.Generic
{
    /// <summary>
    /// Storage is created lazily. Constructors only record a source in _RawItems, and the first
    /// member that calls EnsureInitialzed turns it into _Items. Only the mutators and
    /// initialization take _SyncRoot; reads do not.
    /// </summary>
    public abstract class EnumerableBase : IEnumerable
    {
        IList _Items;
        /// <summary>
        /// Stays non-null until the first initialization and is null from then on. A non-null value
        /// here means _Items has not been built yet.
        /// </summary>
        IEnumerable _RawItems;
        IEqualityComparer _EqualityComparer;
        protected IEqualityComparer EqualityComparer
        {
            get => _EqualityComparer;
            private set => _EqualityComparer = value;
        }

        protected virtual int ItemCount
        {
            get
            {
                EnsureInitialzed();
                return _Items.Count;
            }
        }

        protected virtual bool ItemsAreIsReadOnly
        {
            get
            {
                EnsureInitialzed();
                return _Items.IsReadOnly;
            }
        }

        protected virtual bool ItemsFixedSize
        {
            get
            {
                EnsureInitialzed();
                return _Items.IsFixedSize;
            }
        }

        protected virtual bool ItemsSynchronized
        {
            get
            {
                EnsureInitialzed();
                return _Items.IsSynchronized;
            }
        }

        protected virtual object ItemsSyncRoot
        {
            get
            {
                EnsureInitialzed();
                return _Items.SyncRoot;
            }
        }

        protected EnumerableBase(IEqualityComparer comparer)
            : this(new List<object>(), comparer) { }

        protected EnumerableBase()
            : this(new List<object>(), new ObjectEqualityComparer()) { }

        protected EnumerableBase(IEnumerable items)
            : this(items, new ObjectEqualityComparer()) { }

        /// <summary>
        /// This is the private lock for mutators and initialization. It is a different object from
        /// ItemsSyncRoot, which comes from the inner list.
        /// </summary>
        object _SyncRoot = new object();

        protected EnumerableBase(IEnumerable items, IEqualityComparer comparer)
        {
            if (items == null) { throw new ArgumentNullException("items"); }
            if (comparer == null) { throw new ArgumentNullException("comparer"); }

            _RawItems = items;
            EqualityComparer = comparer;
        }

        protected EnumerableBase(IList items)
            : this(items, new ObjectEqualityComparer()) { }

        /// <summary>
        /// With the default GetInitialItems, the given list becomes the storage itself rather than
        /// a copy.
        /// </summary>
        protected EnumerableBase(IList items, IEqualityComparer comparer)
        {
            if (items == null) { throw new ArgumentNullException("items"); }
            if (comparer == null) { throw new ArgumentNullException("comparer"); }

            _RawItems = items;
            EqualityComparer = comparer;
        }

        protected EnumerableBase(int capacity)
            : this(capacity, new ObjectEqualityComparer()) { }

        protected EnumerableBase(int capacity, IEqualityComparer comparer)
        {
            if (comparer == null) { throw new ArgumentNullException("comparer"); }
            if (capacity < 0) { throw new ArgumentOutOfRangeException("capacity"); }

            _RawItems = new List<object>(capacity);
            EqualityComparer = comparer;
        }

        /// <remarks>Since this method simply wraps inner list, synchronization is not made on the public methods of this class</remarks>
        public virtual IEnumerator GetEnumerator()
        {
            EnsureInitialzed();
            return _Items.GetEnumerator();
        }

        /// <summary>
        /// Adds an object to the end of the collection.
        /// </summary>
        /// <param name="item">The object to be added.</param>
        /// <returns>The index at which the item is added.</returns>
        protected virtual int AddItem(object item)
        {
            EnsureInitialzed();

            lock (_SyncRoot)
            {
                // The count taken before adding is the new item's index. With 3 items (indices 0
                // to 2), the new item lands at 3, and 3 is returned.
                int result = ItemCount;
                _Items.Add(item);
                return result;
            }
        }

        /// <summary>
        /// Determines whether an element is in the collection.
        /// </summary>
        /// <param name="value">The object to locate in the collection.</param>
        /// <returns>true if value is found; otherwise, false.</returns>
        protected bool ContainsItem(object value)
        {
            // Relies on IndexOfItem returning -1 when nothing matches.
            return IndexOfItem(value) > -1;
        }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">The one-dimensional System.Array that is the destination of the elements copied from collection. The System.Array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        protected virtual void CopyItemsTo(Array array, int arrayIndex)
        {
            EnsureInitialzed();
            _Items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Test's the private _Items list's initialization
        /// </summary>
        private void EnsureInitialzed()
        {
            // Testing without the lock first keeps the usual already-built path free of locking.
            if (_Items == null && _RawItems != null)
            {
                lock (_SyncRoot)
                {
                    // Tested again under the lock because another thread may have built _Items
                    // between the two tests.
                    if (_Items == null && _RawItems != null)
                    {
                        _Items = GetInitialItems(_RawItems);
                        // Clearing the source makes every later outer test fail at once and
                        // releases the source reference.
                        _RawItems = null;
                    }
                }
            }
        }

        /// <summary>
        /// Returns an System.Collection.IList instance to be used internally for item manipulation.
        /// </summary>
        /// <param name="items">Initial items used to initialize underlying object in case on custom type.</param>
        /// <returns>An System.Collection.IList instance to be used internally for item manipulation.</returns>
        protected virtual IList GetInitialItems(IEnumerable items)
        {
            // A source that is an IList is used as the storage itself, so changes made through
            // either side show in both. Any other source is enumerated once, here, and copied into
            // a new List<object>. That happens at first use, not at construction.
            return items as IList ?? items.Cast<object>().ToList();
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get.</param>
        /// <returns>The element at the specified index.</returns>
        protected virtual object GetItem(int index)
        {
            EnsureInitialzed();
            return _Items[index];
        }

        /// <summary>
        /// Searches for the specified object and returns the zero-based index of the first occurrence within the entire collection.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        /// <returns>The zero-based index of the first occurrence of value within the entire collection, if found; otherwise, -1.</returns>
        protected virtual int IndexOfItem(object item)
        {
            EnsureInitialzed();

            int result = -1;

            for (int i = 0; i < _Items.Count; i++)
            {
                // The stored item is passed first and the argument second. When there are
                // duplicates, the lowest index is returned.
                if (EqualityComparer.Equals(_Items[i], item))
                {
                    result = i;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Inserts an object into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the collection to insert item.</param>
        /// <param name="item">The object to be inserted. The value can be null for reference types.</param>
        protected virtual void InsertItem(int index, object item)
        {
            EnsureInitialzed();

            lock (_SyncRoot)
            {
                _Items.Insert(index, item);
            }
        }

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        /// <returns>The removed item.</returns>
        protected virtual object RemoveItemAt(int index)
        {
            EnsureInitialzed();
            object result;

            lock (_SyncRoot)
            {
                // The element is read before removal so it can be returned. An index the inner
                // list rejects throws here, before anything changes.
                result = GetItem(index);
                _Items.RemoveAt(index);
            }

            return result;
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element at the specified index. The value can be null for reference types.</param>
        /// <returns>The old item replaced.</returns>
        protected virtual object SetItem(int index, object item)
        {
            EnsureInitialzed();
            object result;

            lock (_SyncRoot)
            {
                // The old value is captured before the write so it can be returned.
                result = GetItem(index);
                _Items[index] = item;
            }

            return result;
        }

        /// <summary>
        /// Tries to remove all elements from the collection.
        /// </summary>
        /// <param name="result">An array with the collection's original content (null if not cleared).</param>
        /// <returns>True if the collection item was cleared; False if the collection was already empty.</returns>
        protected virtual bool TryClearItems(out IEnumerable result)
        {
            EnsureInitialzed();
            result = null;
            int length;
            Array removed;

            lock (_SyncRoot)
            {
                length = _Items.Count;

                if (length > 0)
                {
                    removed = new object[length];
                    // The snapshot is taken before Clear so the caller receives the removed items.
                    // For example, 3 items give a 3-element object[] and leave an empty store.
                    CopyItemsTo(removed, 0);
                    result = removed;
                    _Items.Clear();
                }
            }

            // An empty collection returns false and leaves result null.
            return length > 0;
        }

        protected virtual bool TryRemoveItem(object item, out int index)
        {
            EnsureInitialzed();

            lock (_SyncRoot)
            {
                // Search and removal happen in one lock hold, so no other mutator can shift the
                // index between them. Only the first match is removed.
                index = IndexOfItem(item);

                if (index > -1)
                {
                    _Items.RemoveAt(index);
                }
            }

            return index > -1;
        }
    }
}
