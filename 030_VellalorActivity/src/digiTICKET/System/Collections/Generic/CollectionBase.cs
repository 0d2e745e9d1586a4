/*
 * Adapts the item store of the enumerable bases to the standard collection interfaces. The
 * non-generic CollectionBase exposes ICollection by forwarding Count, IsSynchronized, SyncRoot and
 * CopyTo to the EnumerableBase item members, which materialize the items on first use.
 * CollectionBase<T> does the same for ICollection<T> over EnumerableBase<T>. It also implements
 * ICollection, with its own SyncRoot object and an element-by-element CopyTo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Vellalor.Activity.digiTICKET.System.Collections.Generic
{
    public abstract class CollectionBase : EnumerableBase, ICollection
    {
        /// <summary>
        /// Each constructor only passes its arguments to the matching base constructor, which
        /// records the initial items and the comparer.
        /// </summary>
        protected CollectionBase() : base() { }
        protected CollectionBase(IEqualityComparer comparer) : base(comparer) { }
        protected CollectionBase(IEnumerable collection) : base(collection) { }
        protected CollectionBase(IEnumerable collection, IEqualityComparer comparer) : base(collection, comparer) { }
        protected CollectionBase(IList collection) : base(collection) { }
        protected CollectionBase(IList collection, IEqualityComparer comparer) : base(collection, comparer) { }
        protected CollectionBase(int capacity) : base(capacity) { }
        protected CollectionBase(int capacity, IEqualityComparer comparer) : base(capacity, comparer) { }

        public int Count
        {
            get
            {
                return ItemCount;
            }
        }
        public bool IsSynchronized
        {
            get
            {
                return ItemsSynchronized;
            }
        }
        public object SyncRoot
        {
            get
            {
                return ItemsSyncRoot;
            }
        }
        public void CopyTo(Array array, int index)
        {
            // The copy is done by the base, which materializes the items first and then copies the
            // stored list into the array.
            CopyItemsTo(array, index);
        }
    }

    public abstract class CollectionBase<T> : EnumerableBase<T>, ICollection<T>, ICollection
    {
        /// <summary>
        /// A lock object created per instance and handed out through both the protected SyncRoot
        /// and ICollection.SyncRoot.
        /// </summary>
        private object _SyncRoot = new object();

        protected object SyncRoot
        {
            get
            {
                return _SyncRoot;
            }
        }

        protected CollectionBase() : base() { }
        protected CollectionBase(IEqualityComparer<T> comparer) : base(comparer) { }
        protected CollectionBase(IEnumerable<T> collection) : base(collection) { }
        protected CollectionBase(IEnumerable<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer) { }
        protected CollectionBase(IList<T> collection) : base(collection) { }
        protected CollectionBase(IList<T> collection, IEqualityComparer<T> comparer) : base(collection, comparer) { }
        protected CollectionBase(int capacity) : base(capacity) { }
        protected CollectionBase(int capacity, IEqualityComparer<T> comparer) : base(capacity, comparer) { }

        bool ICollection.IsSynchronized
        {
            get { return ItemsAreIsReadOnly; }
        }

        object ICollection.SyncRoot
        {
            get { return SyncRoot; }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            // Copies by enumeration, writing each item with SetValue at increasing positions. For
            // example, index 2 with three items fills slots 2, 3 and 4. SetValue throws if the
            // array is too short or cannot hold an item.
            foreach (T item in this)
            {
                object obj = item;
                array.SetValue(obj, index++);
            }
        }

        public int Count
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get { return ItemCount; }
        }

        public virtual bool IsReadOnly
        {
            [MethodImpl(MethodImplOptions.AggressiveInlining)]
            get
            {
                return ItemsAreIsReadOnly;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void Add(T item)
        {
            AddItem(item);
        }

        public void Clear()
        {
            // The cleared items and the success flag from TryClearItems are discarded.
            IEnumerable<T> cleared;
            TryClearItems(out cleared);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Contains(T item)
        {
            return ContainsItem(item);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public void CopyTo(T[] array, int arrayIndex)
        {
            CopyItemsTo(array, arrayIndex);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool Remove(T item)
        {
            // Only the success flag of TryRemoveItem is returned; the index of the removed item is
            // dropped.
            int index;
            return TryRemoveItem(item, out index);
        }
    }
}
