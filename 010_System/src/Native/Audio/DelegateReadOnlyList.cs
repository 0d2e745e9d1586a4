/*
 * Presents a read-only list whose Count and items come from calling two reflected methods on an
 * owner object, which is held only through a weak reference. Each Count read and each index read
 * is a fresh MethodInfo.Invoke, and enumeration re-reads Count on every step, so the list follows
 * the owner's current state.
 */
namespace System.Native.Audio
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    class DelegateReadOnlyList<T> : IReadOnlyList<T>
    {
        private readonly MethodInfo _GetCountMethod;
        private readonly MethodInfo _GetItemMethod;
        private WeakReference _WeakOwner;

        /// <summary>
        /// A null owner means the methods are invoked with no target, as static methods. An owner
        /// that has been collected raises ObjectDisposedException instead of yielding null.
        /// </summary>
        private Object Owner
        {
            get
            {
                if (this._WeakOwner == null) { return null; }
                if (!this._WeakOwner.IsAlive) { throw new ObjectDisposedException(typeof(DelegateReadOnlyList<T>).Name); }
                return this._WeakOwner.Target;
            }
        }

        public DelegateReadOnlyList(Object owner, MethodInfo getCountMethod, MethodInfo getItemMethod)
        {
            this._GetCountMethod = getCountMethod;
            this._GetItemMethod = getItemMethod;
            if (owner != null)
            {
                this._WeakOwner = new WeakReference(owner);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int index = 0; index < this.Count; index++)
            {
                yield return this[index];
            }

            yield break;
        }

        public Int32 Count
        {
            // The count method is called with no arguments and its result is unboxed to Int32.
            get { return (Int32)_GetCountMethod.Invoke(this.Owner, new Object[] {}); }
        }

        public T this[Int32 index]
        {
            // The index is passed boxed as the single argument, and the result is cast to T, so a
            // mismatched return type throws InvalidCastException.
            get { return (T)_GetItemMethod.Invoke(this.Owner, new Object[] { index }); }
        }
    }
}
