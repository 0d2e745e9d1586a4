/*
 * Provides list-backed storage for the collection classes built on it, with equality taken from a
 * pluggable IEqualityComparer. Constructors only record the initial items in _RawItems. The first
 * member that touches the items calls EnsureInitialzed, which turns them into the IList _Items and
 * drops _RawItems. Mutating helpers lock on a private object, and ObjectEqualityComparer is the
 * default comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Vellalor.Activity.digiTICKET.System.Collections.Generic
{
    public abstract class EnumerableBase : IEnumerable
    {
        /// <summary>
        /// Guards both the one-time materialization and the mutating helpers; being private, it is
        /// a different object from the stored list's SyncRoot.
        /// </summary>
        private object _SyncRoot = new object();
        private IList _Items;
        /// <summary>
        /// Holds the constructor input until EnsureInitialzed replaces it; after that it is null
        /// and _Items is the only store.
        /// </summary>
        private IEnumerable _RawItems;

        protected IEqualityComparer EqualityComparer { get; private set; }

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

        protected EnumerableBase(IEqualityComparer comparer) : this(new List<object>(), comparer) { }

        protected EnumerableBase() : this(new List<object>(), new ObjectEqualityComparer()) { }

        protected EnumerableBase(IEnumerable items) : this(items, new ObjectEqualityComparer()) { }

        protected EnumerableBase(IEnumerable items, IEqualityComparer comparer)
        {
            // A null items sequence or a null comparer throws here at construction rather than on
            // first use.
            _RawItems = items ?? throw new ArgumentNullException("items");
            EqualityComparer = comparer ?? throw new ArgumentNullException("comparer");
        }

        protected EnumerableBase(IList items) : this(items, new ObjectEqualityComparer()) { }

        protected EnumerableBase(IList items, IEqualityComparer comparer)
        {
            _RawItems = items ?? throw new ArgumentNullException("items");
            EqualityComparer = comparer ?? throw new ArgumentNullException("comparer");
        }

        protected EnumerableBase(int capacity) : this(capacity, new ObjectEqualityComparer()) { }

        protected EnumerableBase(int capacity, IEqualityComparer comparer)
        {
            // A negative capacity throws ArgumentOutOfRangeException; zero is allowed and starts
            // an empty list.
            if (capacity < 0) { throw new ArgumentOutOfRangeException("capacity"); }

            _RawItems = new List<object>(capacity);
            EqualityComparer = comparer ?? throw new ArgumentNullException("comparer");
        }

        public virtual IEnumerator GetEnumerator()
        {
            EnsureInitialzed();
            return _Items.GetEnumerator();
        }

        protected virtual int AddItem(object item)
        {
            EnsureInitialzed();

            int index;
            lock (_SyncRoot)
            {
                // The new item's index is the count read before adding, so adding to three items
                // returns 3.
                index = ItemCount;
                _Items.Add(item);
            }
            return index;
        }

        protected bool ContainsItem(object value)
        {
            return IndexOfItem(value) > -1;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected virtual void CopyItemsTo(Array array, int arrayIndex)
        {
            EnsureInitialzed();
            _Items.CopyTo(array, arrayIndex);
        }

        private void EnsureInitialzed()
        {
            // Double-checked: the unlocked test skips the lock once _Items is set, and the second
            // test inside the lock stops two threads from both materializing the items.
            if (_Items == null && _RawItems != null)
            {
                lock (_SyncRoot)
                {
                    if (_Items == null && _RawItems != null)
                    {
                        _Items = GetInitialItems(_RawItems);
                        _RawItems = null;
                    }
                }
            }
        }

        protected virtual IList GetInitialItems(IEnumerable items)
        {
            // An IList argument is used as it is, so the caller's list becomes the storage and
            // shares later changes. Any other sequence is copied into a new List<object>.
            return (items as IList) ?? items.Cast<object>().ToList();
        }

        protected virtual object GetItem(int index)
        {
            EnsureInitialzed();
            return _Items[index];
        }

        protected virtual int IndexOfItem(object item)
        {
            EnsureInitialzed();

            var index = -1;

            // A linear scan that returns the index of the first match by EqualityComparer, or -1
            // when nothing matches or the list is empty.
            for (var i = 0; i < _Items.Count; i++)
            {
                if (EqualityComparer.Equals(_Items[i], item))
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        protected virtual void InsertItem(int index, object item)
        {
            EnsureInitialzed();

            lock (_SyncRoot)
            {
                _Items.Insert(index, item);
            }
        }

        protected virtual object RemoveItemAt(int index)
        {
            EnsureInitialzed();

            object removed;
            lock (_SyncRoot)
            {
                // Reading the item before removing it lets the method return what was removed; an
                // out-of-range index throws from the list.
                removed = GetItem(index);
                _Items.RemoveAt(index);
            }
            return removed;
        }

        protected virtual object SetItem(int index, object item)
        {
            EnsureInitialzed();

            object previous;
            lock (_SyncRoot)
            {
                previous = GetItem(index);
                _Items[index] = item;
            }
            return previous;
        }

        protected virtual bool TryClearItems(out IEnumerable result)
        {
            EnsureInitialzed();

            // An empty list leaves result null and returns false. Otherwise the items are copied
            // into an array before Clear, so the caller receives what was removed.
            result = null;

            var count = 0;
            lock (_SyncRoot)
            {
                count = _Items.Count;
                if (count > 0)
                {
                    var array = new object[count];
                    CopyItemsTo(array, 0);
                    result = array;
                    _Items.Clear();
                }
            }

            return count > 0;
        }

        protected virtual bool TryRemoveItem(object item, out int index)
        {
            EnsureInitialzed();

            lock (_SyncRoot)
            {
                // Finding and removing run under the same lock, so the index still points at the
                // matched item when RemoveAt runs.
                index = IndexOfItem(item);
                if (index > -1) { _Items.RemoveAt(index); }
            }

            return index > -1;
        }
    }

    internal class ObjectEqualityComparer : IEqualityComparer
    {
        bool IEqualityComparer.Equals(object x, object y)
        {
            // Two nulls are equal, a null and a non-null are not, and otherwise x.Equals(y)
            // decides. For example, null against null gives true and null against "a" gives false.
            return x != null ? (y != null && x.Equals(y)) : y == null;
        }

        public int GetHashCode(object obj)
        {
            return  obj == null ? 0 : obj.GetHashCode();
        }
    }
}
