/*
 * Stands in for an IList produced by a delegate and forwards every IList member, reads and writes
 * alike, to that list. The delegate is wrapped in an OnDemand<IList> at construction. Each member
 * reaches the list only through that wrapper's Value, never through the delegate directly.
 */
using System;
using System.Collections;

namespace Vellalor.digiTICKET.Utilities.Collections.OnDemand
{
    /// <summary>
    /// A lazy-load collection that stores its items using <see cref="IList"/>.
    /// </summary>
    public class OnDemandList : IList
    {
        private readonly OnDemand<IList> _InternalList;

        private IList InternalList
        {
            get { return _InternalList.Value; }
        }

        public OnDemandList(Func<IList> getListDelegate)
        {
            // The delegate is handed to the OnDemand wrapper; this constructor does not call it
            // itself.
            _InternalList = new OnDemand<IList>(getListDelegate);
        }

        public int Count
        {
            get { return InternalList.Count; }
        }

        public bool IsSynchronized
        {
            get { return InternalList.IsSynchronized; }
        }

        public object SyncRoot
        {
            get { return InternalList.SyncRoot; }
        }

        public void CopyTo(Array array, int index)
        {
            InternalList.CopyTo(array, index);
        }

        public IEnumerator GetEnumerator()
        {
            return InternalList.GetEnumerator();
        }

        public bool IsFixedSize
        {
            get { return InternalList.IsFixedSize; }
        }

        public bool IsReadOnly
        {
            get { return InternalList.IsReadOnly; }
        }

        public object this[int index]
        {
            get { return InternalList[index]; }
            // Unlike the generic OnDemandList, writes are forwarded too. Whether they succeed
            // depends on the list the delegate returns, as reported by its IsReadOnly and
            // IsFixedSize.
            set { InternalList[index] = value; }
        }

        public int Add(object value)
        {
            return InternalList.Add(value);
        }

        public void Clear()
        {
            InternalList.Clear();
        }

        public bool Contains(object value)
        {
            return InternalList.Contains(value);
        }

        public int IndexOf(object value)
        {
            return InternalList.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            InternalList.Insert(index, value);
        }

        public void Remove(object value)
        {
            InternalList.Remove(value);
        }

        public void RemoveAt(int index)
        {
            InternalList.RemoveAt(index);
        }
    }
}
