/*
 * Wraps a list behind protected, overridable list operations for derived collection types to
 * expose. Construction only stores the source sequence. The first member that touches the items
 * calls EnsureInitialzed, which turns that sequence into the working list once and drops the
 * source. Mutating operations lock a private object so a read of the count or old value and the
 * change that follows happen together. GetItem, CopyItemsTo and enumeration read the list without
 * that lock. Element matching uses the supplied equality comparer rather than the list's own
 * lookup.
 */
using System.Linq;

namespace System.Collections.Generic
{
    public class EnumerableBase<T> : IEnumerable<T>
    {
        /// <summary>
        /// Private lock object, shared by the mutating operations and the one-time initialization,
        /// so outside code cannot lock on it.
        /// </summary>
        private object _SyncRoot = new object();
        private IList<T> _Items;
        /// <summary>
        /// Holds the constructor's sequence until first use; non-null means the working list has
        /// not been built yet.
        /// </summary>
        private IEnumerable<T> _RawItems;
        protected IEqualityComparer<T> EqualityComparer { get; private set; }
        /// <summary>
        /// Both properties initialize first, so they are valid even when nothing else has touched
        /// the items yet.
        /// </summary>
        protected virtual int ItemCount { get { EnsureInitialzed(); return _Items.Count; } }
        protected virtual bool ItemsAreIsReadOnly { get { EnsureInitialzed(); return _Items.IsReadOnly; } }

        /// <summary>
        /// Starts from an empty List&lt;T&gt;, which GetInitialItems later adopts directly because
        /// it already implements IList&lt;T&gt;.
        /// </summary>
        protected EnumerableBase(IEqualityComparer<T> comparer)
            : this(new List<T>(), comparer)
        { }
        protected EnumerableBase(IEnumerable<T> items, IEqualityComparer<T> comparer)
        {
            if (items == null) throw new ArgumentNullException("items");
            if (comparer == null) throw new ArgumentNullException("comparer");
            _RawItems = items;
            EqualityComparer = comparer;
        }
        protected EnumerableBase(IList<T> items, IEqualityComparer<T> comparer)
        {
            if (items == null) throw new ArgumentNullException("items");
            if (comparer == null) throw new ArgumentNullException("comparer");
            _RawItems = items;
            EqualityComparer = comparer;
        }
        /// <summary>
        /// A negative capacity is rejected before any list is created.
        /// </summary>
        protected EnumerableBase(int capacity, IEqualityComparer<T> comparer)
        {
            if (comparer == null) throw new ArgumentNullException("comparer");
            if (capacity < 0) throw new ArgumentOutOfRangeException("capacity");
            _RawItems = new List<T>(capacity);
            EqualityComparer = comparer;
        }

        #region IEnumerable<T> Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public virtual IEnumerator<T> GetEnumerator() { EnsureInitialzed(); return _Items.GetEnumerator(); }
        #endregion

        #region IList<T> Members
        #region -> Add (public, sychronized)
        /// <summary>
        /// Returns the index the item lands at, read as the count before adding inside the same
        /// lock: with 3 items, the new one goes to index 3 and 3 is returned.
        /// </summary>
        protected virtual int AddItem(T item)
        {
            EnsureInitialzed();
            int res;
            lock (_SyncRoot)
            {
                res = ItemCount;
                _Items.Add(item);
            }
            return res;
        }
        #endregion
        #region -> Clear (public, sychronized)
        /// <summary>
        /// On success hands back an array snapshot of the removed items, taken before Clear. With
        /// no items nothing is cleared, result stays null and false is returned.
        /// </summary>
        protected virtual bool TryClearItems(out IEnumerable<T> result)
        {
            EnsureInitialzed();
            result = null;
            int count;
            lock (_SyncRoot)
            {
                count = ItemCount;
                if (count > 0)
                {
                    result = _Items.ToArray();
                    _Items.Clear();
                }
            }
            return (count > 0);
        }
        #endregion
        #region -> Contains (protected)
        protected bool ContainsItem(T item)
        {
            return (IndexOfItem(item) > -1);
        }
        #endregion
        #region -> CopyTo (protected, unsychronized)
        protected virtual void CopyItemsTo(T[] array, int arrayIndex)
        {
            EnsureInitialzed();
            _Items.CopyTo(array, arrayIndex);
        }
        #endregion
        #region -> IndexOf (public, sychronized)
        /// <summary>
        /// Linear scan from index 0 with the stored comparer, returning the first match or -1;
        /// ContainsItem relies on that -1.
        /// </summary>
        protected virtual int IndexOfItem(T item)
        {
            EnsureInitialzed();
            int res = -1;
            for (int i = 0, e = ItemCount; i < e; i++)
            {
                if (EqualityComparer.Equals(GetItem(i), item))
                {
                    res = i;
                    break;
                }
            }
            return res;
        }
        #endregion
        #region -> Insert (public, sychronized)
        protected virtual void InsertItem(int index, T item)
        {
            EnsureInitialzed();
            lock (_SyncRoot)
            {
                _Items.Insert(index, item);
            }
        }
        #endregion
        #region -> Item (private, unsychronized)
        protected virtual T GetItem(int index)
        {
            EnsureInitialzed();
            return _Items[index];
        }
        #endregion
        #region -> Remove (public, sychronized)
        /// <summary>
        /// IndexOfItem runs inside the lock so the found index cannot shift before RemoveAt. The
        /// lock is reentrant, so the nested calls on the same thread do not block. index is -1 when
        /// nothing matched.
        /// </summary>
        protected virtual bool TryRemoveItem(T item, out int index)
        {
            EnsureInitialzed();
            lock (_SyncRoot)
            {
                index = IndexOfItem(item);
                if (index > -1)
                {
                    _Items.RemoveAt(index);
                }
            }
            return (index > -1);
        }
        #endregion
        #region -> RemoveAt (public, sychronized)
        /// <summary>
        /// Reads the element before removing it so the caller gets the removed value back.
        /// </summary>
        protected virtual T RemoveItemAt(int index)
        {
            EnsureInitialzed();
            T res;
            lock (_SyncRoot)
            {
                res = GetItem(index);
                _Items.RemoveAt(index);
            }
            return res;
        }
        #endregion
        #region -> Item (public, sychronized)
        /// <summary>
        /// Returns the value being replaced: setting index 0 of [a, b] to c returns a and leaves
        /// [c, b].
        /// </summary>
        protected virtual T SetItem(int index, T item)
        {
            EnsureInitialzed();
            T res;
            lock (_SyncRoot)
            {
                res = GetItem(index);
                _Items[index] = item;
            }
            return res;
        }
        #endregion
        #endregion

        /// <summary>
        /// Double-checked: the outer test skips the lock once the list is built. The inner test
        /// stops a thread that waited on the lock from building and replacing the list a second
        /// time.
        /// </summary>
        private void EnsureInitialzed()
        {
            if (_RawItems != null)
            {
                lock (_SyncRoot)
                {
                    if (_RawItems != null)
                    {
                        _Items = GetInitialItems(_RawItems);
                        _RawItems = null;
                    }
                }
            }
        }
        /// <summary>
        /// An IList&lt;T&gt; source is used as is, so changes made through this class land in the
        /// caller's own list. Any other sequence is copied once into a new List&lt;T&gt;.
        /// </summary>
        protected virtual IList<T> GetInitialItems(IEnumerable<T> items)
        {
            return ((items as IList<T>) ?? items.ToList());
        }
    }
}
