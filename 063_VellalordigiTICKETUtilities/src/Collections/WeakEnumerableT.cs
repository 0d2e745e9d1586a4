/*
 * A generic collection that holds items of type T only through WeakReference entries in an ordered
 * list, so the garbage collector can reclaim them while they are still listed. Protected
 * operations pass a static worker through Invoke to InvokeImpl, which locks a private object,
 * supplies the shared list as the first argument and calls the worker by DynamicInvoke. Because
 * the workers are static, instance state such as the comparer travels in as an explicit argument.
 * Most workers prune dead entries before indexing, and WeakCollection<T> implements ICollection<T>
 * and ICollection on top of these operations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    /// <summary>
    /// Represents a collection of objects that are weakly-reference.
    /// </summary>
    public class WeakEnumerable<T> : IEnumerable<T>
    {
        /// <summary>
        /// Sentinel meaning that no capacity was given; any other value is handed to the List
        /// constructor as is.
        /// </summary>
        private const int CAPACITY_NOT_SET = -1;

        /// <summary>
        /// InvokeImpl locks this object around every worker call, and ItemsSyncRoot returns it.
        /// </summary>
        private Object _SyncRoot = new Object();
        /// <summary>
        /// Ordered list of weak entries. GetItems and RemoveDead shrink it in place as targets die.
        /// </summary>
        private IList<WeakReference> _WeakItems;

        /// <summary>
        /// Matches items in IndexOfItem and TryRemoveItem. It defaults to
        /// EqualityComparer&lt;T&gt;.Default, and the private constructor rejects null.
        /// </summary>
        protected IEqualityComparer<T> EqualityComparer { get; private set; }
        protected virtual int ItemCount
        {
            // Counting prunes dead entries first, so the value reflects only targets alive at the
            // moment of the call.
            get { return this.Invoke<Int32>(WeakEnumerable<T>.GetCount); }
        }
        protected virtual Boolean ItemsAreIsReadOnly
        {
            get { return false; }
        }
        protected virtual Boolean ItemsFixedSize
        {
            get { return false; }
        }
        protected virtual Boolean ItemsSynchronized
        {
            get { return false; }
        }
        protected virtual Object ItemsSyncRoot
        {
            get { return _SyncRoot; }
        }

        public WeakEnumerable(IEqualityComparer<T> comparer)
            : this(Enumerable.Empty<T>(), comparer, WeakEnumerable<T>.CAPACITY_NOT_SET) { }

        public WeakEnumerable()
            : this(Enumerable.Empty<T>(), EqualityComparer<T>.Default, WeakEnumerable<T>.CAPACITY_NOT_SET) { }

        public WeakEnumerable(IEnumerable<T> items)
           : this(items, EqualityComparer<T>.Default, WeakEnumerable<T>.CAPACITY_NOT_SET) { }

        public WeakEnumerable(IEnumerable<T> items, IEqualityComparer<T> comparer)
            : this(items, comparer, WeakEnumerable<T>.CAPACITY_NOT_SET) { }

        public WeakEnumerable(IList<T> items)
            : this(items, EqualityComparer<T>.Default, WeakEnumerable<T>.CAPACITY_NOT_SET) { }

        public WeakEnumerable(IList<T> items, IEqualityComparer<T> comparer)
            : this(items, comparer, WeakEnumerable<T>.CAPACITY_NOT_SET) { }

        public WeakEnumerable(int capacity)
            : this(Enumerable.Empty<T>(), EqualityComparer<T>.Default, capacity) { }

        public WeakEnumerable(int capacity, IEqualityComparer<T> comparer)
            : this(Enumerable.Empty<T>(), comparer, capacity) { }

        /// <summary>
        /// All public constructors lead here. Each item is wrapped immediately, so nothing in the
        /// collection keeps the supplied items alive.
        /// </summary>
        private WeakEnumerable(IEnumerable<T> items, IEqualityComparer<T> comparer, Int32 capactity)
        {
            if (items == null) { throw new ArgumentNullException("items"); }
            if (comparer == null) { throw new ArgumentNullException("comparer"); }

            _WeakItems = (capactity == WeakEnumerable<T>.CAPACITY_NOT_SET) ? new List<WeakReference>() : new List<WeakReference>(capactity);
            foreach (var item in items)
            {
                _WeakItems.Add(new WeakReference(item));
            }

            this.EqualityComparer = comparer;
        }

        /// <summary>
        /// Forwards to the generic enumerator, so typed and untyped enumeration see the same
        /// snapshot.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        public virtual IEnumerator<T> GetEnumerator()
        {
            // Enumerates a T[] snapshot taken under the lock, so the collection can be changed
            // while the snapshot is being iterated.
            return this.GetItems().GetEnumerator();
        }

        protected virtual int AddItem(T item)
        {
            return this.Invoke<T, Int32>(WeakEnumerable<T>.AddItem, item);
        }
        protected Boolean ContainsItem(T value)
        {
            return this.IndexOfItem(value) > -1;
        }
        /// <summary>
        /// Accepts any Array, which lets WeakCollection&lt;T&gt;.CopyTo pass its T[] straight
        /// through. SetValue throws if the array runs out of room.
        /// </summary>
        protected virtual void CopyItemsTo(Array array, Int32 arrayIndex)
        {
            foreach (var item in this.GetItems())
            {
                array.SetValue(item, arrayIndex++);
            }
        }
        protected virtual T GetItem(Int32 index)
        {
            return this.Invoke<Int32, T>(WeakEnumerable<T>.GetItem, index);
        }
        private IEnumerable<T> GetItems()
        {
            return this.Invoke<T[]>(WeakEnumerable<T>.GetItems);
        }
        protected virtual Int32 IndexOfItem(T item)
        {
            // The comparer is passed as an argument because the static worker cannot read the
            // instance property.
            return this.Invoke<T, IEqualityComparer<T>, Int32>(WeakEnumerable<T>.IndexOfItem, item, this.EqualityComparer);
        }
        protected virtual void InsertItem(Int32 index, T item)
        {
            this.Invoke<Int32, T>(WeakEnumerable<T>.InsertItem, index, item);
        }
        protected void Invoke(Action<IList<WeakReference>> method)
        {
            this.InvokeImpl(method);
        }
        protected TOut Invoke<TOut>(Func<IList<WeakReference>, TOut> method)
        {
            return (TOut)this.InvokeImpl(method);
        }
        protected void Invoke<TIn>(Action<IList<WeakReference>, TIn> method, TIn value)
        {
            this.InvokeImpl(method, value);
        }
        protected void Invoke<TIn1, TIn2>(Action<IList<WeakReference>, TIn1, TIn2> method, TIn1 value1, TIn2 value2)
        {
            this.InvokeImpl(method, value1, value2);
        }
        protected TOut Invoke<TIn, TOut>(Func<IList<WeakReference>, TIn, TOut> method, TIn value)
        {
            return (TOut)this.InvokeImpl(method, value);
        }
        protected TOut Invoke<TIn1, TIn2, TOut>(Func<IList<WeakReference>, TIn1, TIn2, TOut> method, TIn1 value1, TIn2 value2)
        {
            return (TOut)this.InvokeImpl(method, value1, value2);
        }
        /// <summary>
        /// These overloads serve workers ending in an out parameter. The out slot is the last
        /// element of outValues, which InvokeImpl fills from the DynamicInvoke argument array. On
        /// false the caller gets default(TOut).
        /// </summary>
        protected Boolean Invoke<TOut>(TryGetValueDelegate<IList<WeakReference>, TOut> method, out TOut result)
        {
            Object[] outValues = new Object[1];
            var success = (Boolean)this.InvokeImpl(method, outValues);
            result = (success) ? (TOut)outValues[outValues.Length - 1] : default(TOut);
            return success;
        }
        protected Boolean Invoke<TIn, TOut>(TryGetValueDelegate<IList<WeakReference>, TIn, TOut> method, TIn value, out TOut result)
        {
            // The slot order (input, then empty out slot) follows the worker's parameters after
            // the list.
            Object[] outValues = new Object[] { value, null };
            var success = (Boolean)this.InvokeImpl(method, outValues);
            result = (success) ? (TOut)outValues[outValues.Length - 1] : default(TOut);
            return success;
        }
        protected Boolean Invoke<TIn1, TIn2, TOut>(TryGetValueDelegate<IList<WeakReference>, TIn1, TIn2, TOut> method, TIn1 value1, TIn2 value2, out TOut result)
        {
            Object[] outValues = new Object[] { value1, value2, null };
            var success = (Boolean)this.InvokeImpl(method, outValues);
            result = (success) ? (TOut)outValues[outValues.Length - 1] : default(TOut);
            return success;
        }
        /// <summary>
        /// Prepends a slot for the list, sets it inside the lock and invokes the worker. It then
        /// copies the argument array back so that out values written by DynamicInvoke reach the
        /// caller's array. A worker's exception surfaces as TargetInvocationException.
        /// </summary>
        private Object InvokeImpl(Delegate method, params Object[] args)
        {
            Object result;
            Object[] allArgs;

            if (args != null)
            {
                allArgs = new object[args.Length + 1];
                Array.Copy(args, 0, allArgs, 1, args.Length);
            }
            else
            {
                allArgs = new Object[1];
            }

            lock (_SyncRoot)
            {
                allArgs[0] = _WeakItems;
                result = method.DynamicInvoke(allArgs);
            }

            if (args != null)
            {
                Array.Copy(allArgs, 1, args, 0, args.Length);
            }

            return result;
        }
        protected virtual T RemoveItemAt(Int32 index)
        {
            return this.Invoke<Int32, T>(WeakEnumerable<T>.RemoveItemAt, index);
        }
        protected virtual T SetItem(Int32 index, T item)
        {
            return this.Invoke<Int32, T, T>(WeakEnumerable<T>.SetItem, index, item);
        }
        protected virtual Boolean TryClearItems(out IEnumerable<T> result)
        {
            return this.Invoke<IEnumerable<T>>(WeakEnumerable<T>.TryClearItems, out result);
        }
        protected virtual Boolean TryRemoveItem(T item, out Int32 index)
        {
            return this.Invoke<T, IEqualityComparer<T>, Int32>(WeakEnumerable<T>.TryRemoveItem, item, this.EqualityComparer, out index);
        }

        private static Int32 AddItem(IList<WeakReference> weakReferences, T item)
        {
            // Prunes before reading Count, so the returned index is the new item's live position:
            // two live entries and one dead entry give index 2.
            weakReferences = WeakEnumerable<T>.RemoveDead(weakReferences);
            var i = weakReferences.Count;
            weakReferences.Add(new WeakReference(item));
            return i;
        }
        private static Int32 GetCount(IList<WeakReference> weakReferences)
        {
            weakReferences = WeakEnumerable<T>.RemoveDead(weakReferences);
            return weakReferences.Count;
        }
        private static T GetItem(IList<WeakReference> weakReferences, Int32 index)
        {
            weakReferences = WeakEnumerable<T>.RemoveDead(weakReferences);
            // The index counts live entries only. The target can still have been collected after
            // pruning, in which case the cast sees null.
            return (T)weakReferences[index].Target;
        }
        /// <summary>
        /// The strong local taken from Target keeps each object alive while it is checked and
        /// added. Pruning in place keeps the snapshot's indexes aligned with weakReferences, which
        /// IndexOfItem and TryRemoveItem depend on.
        /// </summary>
        private static T[] GetItems(IList<WeakReference> weakReferences)
        {
            var list = new List<T>();
            for (Int32 i = 0; i < weakReferences.Count; i++)
            {
                var weakRef = weakReferences[i];
                var item = weakRef.Target;

                if (weakRef.IsAlive)
                {
                    list.Add((T)item);
                }
                else
                {
                    weakReferences.RemoveAt(i);
                    // Steps back so the entry that moved into slot i is checked on the next pass.
                    i--;
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// Returns the first live position that the comparer matches, or -1; an empty or fully dead
        /// list gives -1.
        /// </summary>
        private static Int32 IndexOfItem(IList<WeakReference> weakReferences, T item, IEqualityComparer<T> comparer)
        {
            var index = -1;
            var list = WeakEnumerable<T>.GetItems(weakReferences);

            for (Int32 i = 0; i < list.Length; i++)
            {
                if (comparer.Equals(list[i], item))
                {
                    index = i;
                    break;
                }
            }

            return index;
        }
        private static void InsertItem(IList<WeakReference> weakReferences, Int32 index, T item)
        {
            weakReferences = WeakEnumerable<T>.RemoveDead(weakReferences);
            weakReferences.Insert(index, new WeakReference(item));
        }
        /// <summary>
        /// Mutates the given list and returns it unchanged as a reference. Decrementing i after
        /// each removal means runs of consecutive dead entries are all removed.
        /// </summary>
        private static IList<WeakReference> RemoveDead(IList<WeakReference> weakReferences)
        {
            for (Int32 i = 0; i < weakReferences.Count; i++)
            {
                if (!weakReferences[i].IsAlive)
                {
                    weakReferences.RemoveAt(i);
                    i--;
                }
            }

            return weakReferences;
        }
        private static T RemoveItemAt(IList<WeakReference> weakReferences, Int32 index)
        {
            // Prunes first so the index addresses live entries, then removes that slot and returns
            // its target as seen just before removal.
            weakReferences = WeakEnumerable<T>.RemoveDead(weakReferences);
            var item = (T)weakReferences[index].Target;
            weakReferences.RemoveAt(index);
            return item;

        }
        private static T SetItem(IList<WeakReference> weakReferences, Int32 index, T item)
        {
            weakReferences = WeakEnumerable<T>.RemoveDead(weakReferences);
            // Returns the old target and stores a new weak reference in the same live position.
            var oldItem = (T)weakReferences[index].Target;
            weakReferences[index] = new WeakReference(item);
            return oldItem;
        }
        /// <summary>
        /// With no live items it yields null and false, after dead entries have been pruned.
        /// Otherwise the returned array keeps the cleared items reachable for the caller.
        /// </summary>
        private static Boolean TryClearItems(IList<WeakReference> weakReferences, out IEnumerable<T> result)
        {
            var items = WeakEnumerable<T>.GetItems(weakReferences);
            if (items.Length > 0)
            {
                result = items;
                weakReferences.Clear();
            }
            else
            {
                result = null;
            }
            return result != null;
        }
        /// <summary>
        /// Removes only the first match, and index reports where it was, or -1.
        /// </summary>
        private static Boolean TryRemoveItem(IList<WeakReference> weakReferences, T item, IEqualityComparer<T> comparer, out Int32 index)
        {
            index = WeakEnumerable<T>.IndexOfItem(weakReferences, item, comparer);
            if (index > -1)
            {
                weakReferences.RemoveAt(index);
            }
            return index > -1;
        }
    }

    /// <summary>
    /// Implements the generic and non-generic collection interfaces by calling the protected base
    /// operations.
    /// </summary>
    public class WeakCollection<T> : WeakEnumerable<T>, ICollection<T>, ICollection
    {
        protected Object SyncRoot
        {
            get { return _SyncRoot; }
        }

        /// <summary>
        /// This is a separate object from the base class's private lock, so code locking on
        /// ICollection.SyncRoot does not block the base workers.
        /// </summary>
        private Object _SyncRoot = new Object();

        public WeakCollection()
            : base() { }
        public WeakCollection(IEqualityComparer<T> comparer)
            : base(comparer) { }
        public WeakCollection(IEnumerable<T> collection)
            : base(collection) { }
        public WeakCollection(IEnumerable<T> collection, IEqualityComparer<T> comparer)
            : base(collection, comparer) { }
        public WeakCollection(IList<T> collection)
            : base(collection) { }
        public WeakCollection(IList<T> collection, IEqualityComparer<T> comparer)
            : base(collection, comparer) { }
        public WeakCollection(Int32 capacity)
            : base(capacity) { }
        public WeakCollection(Int32 capacity, IEqualityComparer<T> comparer)
            : base(capacity, comparer) { }

        Boolean ICollection.IsSynchronized
        {
            get { return this.ItemsAreIsReadOnly; }
        }
        Object ICollection.SyncRoot
        {
            get { return this.SyncRoot; }
        }
        /// <summary>
        /// Iterates this collection, which works over a snapshot, so the copy contains the items
        /// alive when enumeration began.
        /// </summary>
        void ICollection.CopyTo(Array array, Int32 index)
        {
            foreach (var item in this)
            {
                array.SetValue(item, index++);
            }
        }

        public Int32 Count
        {
            get { return this.ItemCount; }
        }
        /// <summary>
        /// Reports false unless a subclass overrides ItemsAreIsReadOnly.
        /// </summary>
        public virtual Boolean IsReadOnly
        {
            get { return this.ItemsAreIsReadOnly; }
        }

        public void Add(T item)
        {
            // The position returned by AddItem is discarded.
            this.AddItem(item);
        }
        public void Clear()
        {
            IEnumerable<T> removedItems;
            // The false result for an empty collection and the removed items are both ignored.
            this.TryClearItems(out removedItems);
        }
        public Boolean Contains(T item)
        {
            return this.ContainsItem(item);
        }
        public void CopyTo(T[] array, Int32 arrayIndex)
        {
            this.CopyItemsTo(array, arrayIndex);
        }
        public Boolean Remove(T item)
        {
            Int32 index;
            // Removes only the first item the comparer matches and reports whether one was found.
            return this.TryRemoveItem(item, out index);
        }
    }
}
