/*
 * Keeps objects in an ordered list of weak references, so the garbage collector can still reclaim
 * them, and exposes that list through a non-generic enumerable base class and an ICollection
 * subclass. Each protected operation passes a static worker to an Invoke overload. InvokeImpl
 * takes a private lock, inserts the shared list as the worker's first argument and runs the worker
 * through DynamicInvoke. Most workers first prune references whose targets are gone, so counts and
 * indexes cover only objects alive at that moment. WeakCollection maps the ICollection members
 * onto these protected operations.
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
    public class WeakEnumerable : IEnumerable
    {
        /// <summary>
        /// Sentinel meaning that no initial capacity was given. Any other value goes to the List
        /// constructor, which throws ArgumentOutOfRangeException for a negative value.
        /// </summary>
        private const int CAPACITY_NOT_SET = -1;

        /// <summary>
        /// InvokeImpl takes this lock around every worker call, and ItemsSyncRoot returns the same
        /// object.
        /// </summary>
        private Object _SyncRoot = new Object();
        /// <summary>
        /// Holds the references in insertion order. Workers remove dead entries from it in place,
        /// so the list shrinks as its targets are collected.
        /// </summary>
        private IList<WeakReference> _WeakItems;

        /// <summary>
        /// IndexOfItem and TryRemoveItem match items with this comparer. The public constructors
        /// default it to ObjectEqualityComparer, and the private constructor rejects null.
        /// </summary>
        protected IEqualityComparer EqualityComparer { get; private set; }
        protected virtual int ItemCount
        {
            // Reading the count prunes dead entries under the lock, so two reads with no call in
            // between can differ if a collection ran between them.
            get { return this.Invoke<Int32>(GetCount); }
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

        public WeakEnumerable(IEqualityComparer comparer)
            : this(Enumerable.Empty<Object>(), comparer, WeakEnumerable.CAPACITY_NOT_SET) { }

        public WeakEnumerable()
            : this(Enumerable.Empty<Object>(), new ObjectEqualityComparer(), WeakEnumerable.CAPACITY_NOT_SET) { }

        public WeakEnumerable(IEnumerable items)
           : this(items, new ObjectEqualityComparer(), WeakEnumerable.CAPACITY_NOT_SET) { }

        public WeakEnumerable(IEnumerable items, IEqualityComparer comparer)
            : this(items, comparer, WeakEnumerable.CAPACITY_NOT_SET) { }

        public WeakEnumerable(IList items)
            : this(items, new ObjectEqualityComparer(), WeakEnumerable.CAPACITY_NOT_SET) { }

        public WeakEnumerable(IList items, IEqualityComparer comparer)
            : this(items, comparer, WeakEnumerable.CAPACITY_NOT_SET) { }

        public WeakEnumerable(int capacity)
            : this(Enumerable.Empty<Object>(), new ObjectEqualityComparer(), capacity) { }

        public WeakEnumerable(int capacity, IEqualityComparer comparer)
            : this(Enumerable.Empty<Object>(), comparer, capacity) { }

        /// <summary>
        /// Every public constructor ends up here. Each source item is wrapped at once, so the
        /// collection never keeps a strong reference to it, and an item with no other owner can
        /// vanish before the first read.
        /// </summary>
        private WeakEnumerable(IEnumerable items, IEqualityComparer comparer, Int32 capactity)
        {
            if (items == null) { throw new ArgumentNullException("items"); }
            if (comparer == null) { throw new ArgumentNullException("comparer"); }

            _WeakItems = (capactity == WeakEnumerable.CAPACITY_NOT_SET) ? new List<WeakReference>() : new List<WeakReference>(capactity);
            foreach (Object item in items)
            {
                _WeakItems.Add(new WeakReference(item));
            }

            this.EqualityComparer = comparer;
        }

        public virtual IEnumerator GetEnumerator()
        {
            // Enumerates an array snapshot taken under the lock, so adding or removing items
            // during a foreach neither changes nor invalidates the running enumeration.
            return this.GetItems().GetEnumerator();
        }

        protected virtual int AddItem(Object item)
        {
            // Returns the position the new item was given, counted after dead entries were pruned.
            return this.Invoke<Object, Int32>(WeakEnumerable.AddItem, item);
        }
        protected Boolean ContainsItem(Object value)
        {
            // IndexOfItem signals "not found" with -1, so any index of 0 or more means the value
            // is present.
            return this.IndexOfItem(value) > -1;
        }
        /// <summary>
        /// Copies a snapshot of the live items starting at arrayIndex. The target array needs room
        /// for every live item, or SetValue throws partway through the copy.
        /// </summary>
        protected virtual void CopyItemsTo(Array array, Int32 arrayIndex)
        {
            foreach (var item in this.GetItems())
            {
                array.SetValue(item, arrayIndex++);
            }
        }
        protected virtual Object GetItem(Int32 index)
        {
            return this.Invoke<Int32, Object>(WeakEnumerable.GetItem, index);
        }
        private IEnumerable GetItems()
        {
            return this.Invoke<Object[]>(WeakEnumerable.GetItems);
        }
        protected virtual Int32 IndexOfItem(Object item)
        {
            return this.Invoke<Object, IEqualityComparer, Int32>(WeakEnumerable.IndexOfItem, item, this.EqualityComparer);
        }
        protected virtual void InsertItem(Int32 index, Object item)
        {
            this.Invoke<Int32, Object>(WeakEnumerable.InsertItem, index, item);
        }
        /// <summary>
        /// The Invoke overloads are typed front ends to InvokeImpl. The caller supplies every
        /// worker argument except the first, which InvokeImpl always fills with the shared list.
        /// </summary>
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
        /// Used for workers whose last parameter is an out value. The outValues array is passed as
        /// the params array itself, so InvokeImpl copies the written out value back into it. The
        /// result is read from the last slot only when the worker returns true; otherwise it is
        /// default.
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
            // The input comes before the empty out slot, matching the worker's parameter order
            // after the list.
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
        /// Builds an argument array with one extra leading slot for the list. DynamicInvoke writes
        /// out-parameter values back into allArgs, and copying allArgs back into args afterwards is
        /// what lets the out-returning Invoke overloads see those values. An exception thrown by a
        /// worker arrives wrapped in TargetInvocationException, and the lock statement releases the
        /// lock in either case.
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
                // The params array is null only when a caller passes null explicitly; a call with
                // no extra arguments gets an empty array and takes the branch above.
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
        protected virtual Object RemoveItemAt(Int32 index)
        {
            return this.Invoke<Int32, Object>(WeakEnumerable.RemoveItemAt, index);
        }
        protected virtual Object SetItem(Int32 index, Object item)
        {
            return this.Invoke<Int32, Object, Object>(WeakEnumerable.SetItem, index, item);
        }
        protected virtual Boolean TryClearItems(out IEnumerable result)
        {
            return this.Invoke<IEnumerable>(WeakEnumerable.TryClearItems, out result);
        }
        protected virtual Boolean TryRemoveItem(Object item, out Int32 index)
        {
            return this.Invoke<Object, IEqualityComparer, Int32>(WeakEnumerable.TryRemoveItem, item, this.EqualityComparer, out index);
        }

        private static Int32 AddItem(IList<WeakReference> weakReferences, Object item)
        {
            // Pruning before Count is read makes the returned index a live position. Example: with
            // three entries, one of them dead, the list drops to two and the new item lands at
            // index 2.
            weakReferences = WeakEnumerable.RemoveDead(weakReferences);
            var i = weakReferences.Count;
            weakReferences.Add(new WeakReference(item));
            return i;
        }
        private static Int32 GetCount(IList<WeakReference> weakReferences)
        {
            weakReferences = WeakEnumerable.RemoveDead(weakReferences);
            return weakReferences.Count;
        }
        private static Object GetItem(IList<WeakReference> weakReferences, Int32 index)
        {
            weakReferences = WeakEnumerable.RemoveDead(weakReferences);
            return weakReferences[index].Target;
        }
        /// <summary>
        /// Reads Target into a local before testing IsAlive, so the local's strong reference keeps
        /// the object from being collected between the check and the Add. Dead entries are removed
        /// in place, so afterwards each index in the returned array matches the same position in
        /// weakReferences; IndexOfItem and TryRemoveItem rely on this.
        /// </summary>
        private static Object[] GetItems(IList<WeakReference> weakReferences)
        {
            var list = new List<Object>();
            for (Int32 i = 0; i < weakReferences.Count; i++)
            {
                var weakRef = weakReferences[i];
                var item = weakRef.Target;

                if (weakRef.IsAlive)
                {
                    list.Add(item);
                }
                else
                {
                    weakReferences.RemoveAt(i);
                    // Stepping back after RemoveAt ensures the entry that shifted into slot i is
                    // still examined.
                    i--;
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// Performs a linear search over a pruned snapshot and returns the first match, or -1.
        /// Because GetItems has already pruned the list, a returned index is valid for
        /// weakReferences itself.
        /// </summary>
        private static Int32 IndexOfItem(IList<WeakReference> weakReferences, Object item, IEqualityComparer comparer)
        {
            var index = -1;
            var list = WeakEnumerable.GetItems(weakReferences);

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
        private static void InsertItem(IList<WeakReference> weakReferences, Int32 index, Object item)
        {
            weakReferences = WeakEnumerable.RemoveDead(weakReferences);
            weakReferences.Insert(index, new WeakReference(item));
        }
        /// <summary>
        /// Prunes in place and returns the same list it was given, so the reassignments in the
        /// workers only rebind their parameter. Example: for [dead, dead, live], i steps back twice
        /// at index 0, leaving [live].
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
        private static Object RemoveItemAt(IList<WeakReference> weakReferences, Int32 index)
        {
            weakReferences = WeakEnumerable.RemoveDead(weakReferences);
            // The index counts live entries only, and an out-of-range index throws from the list.
            // The Target read here is null if the object was collected after pruning.
            var item = weakReferences[index].Target;
            weakReferences.RemoveAt(index);
            return item;

        }
        private static Object SetItem(IList<WeakReference> weakReferences, Int32 index, Object item)
        {
            weakReferences = WeakEnumerable.RemoveDead(weakReferences);
            var oldItem = weakReferences[index].Target;
            // Replaces the slot with a fresh reference and returns the previous target, which may
            // be null for the same reason.
            weakReferences[index] = new WeakReference(item);
            return oldItem;
        }
        /// <summary>
        /// Returns false with a null result when no live items remain; any dead entries have still
        /// been removed by GetItems. Otherwise it clears the list and returns the snapshot array,
        /// whose strong references keep the removed items alive for the caller.
        /// </summary>
        private static Boolean TryClearItems(IList<WeakReference> weakReferences, out IEnumerable result)
        {
            var items = WeakEnumerable.GetItems(weakReferences);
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
        /// Removes only the first match. The out index is the match's position before removal, or
        /// -1 when nothing matched.
        /// </summary>
        private static Boolean TryRemoveItem(IList<WeakReference> weakReferences, Object item, IEqualityComparer comparer, out Int32 index)
        {
            index = WeakEnumerable.IndexOfItem(weakReferences, item, comparer);
            if (index > -1)
            {
                weakReferences.RemoveAt(index);
            }
            return index > -1;
        }
    }

    /// <summary>
    /// Implements the non-generic ICollection over the protected members. Count prunes dead
    /// entries, IsSynchronized reports ItemsSynchronized, and SyncRoot is the same object
    /// InvokeImpl locks.
    /// </summary>
    public class WeakCollection : WeakEnumerable, ICollection
    {
        public WeakCollection()
            : base() { }
        public WeakCollection(IEqualityComparer comparer)
            : base(comparer) { }
        public WeakCollection(IEnumerable collection)
            : base(collection) { }
        public WeakCollection(IEnumerable collection, IEqualityComparer comparer)
            : base(collection, comparer) { }
        public WeakCollection(IList collection)
            : base(collection) { }
        public WeakCollection(IList collection, IEqualityComparer comparer)
            : base(collection, comparer) { }
        public WeakCollection(Int32 capacity)
            : base(capacity) { }
        public WeakCollection(Int32 capacity, IEqualityComparer comparer)
            : base(capacity, comparer) { }

        public Int32 Count
        {
            get { return this.ItemCount; }
        }

        public Boolean IsSynchronized
        {
            get { return this.ItemsSynchronized; }
        }

        public Object SyncRoot
        {
            get { return this.ItemsSyncRoot; }
        }

        /// <summary>
        /// Copies a live snapshot through CopyItemsTo, so the array receives only the items alive
        /// when the snapshot was taken.
        /// </summary>
        public void CopyTo(Array array, Int32 index)
        {
            this.CopyItemsTo(array, index);
        }
    }
}
