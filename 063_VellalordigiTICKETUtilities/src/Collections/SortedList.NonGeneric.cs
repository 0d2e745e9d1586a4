/*
 * Keeps objects in ascending order by an IComparer, stored in a List<object>. Add finds each
 * item's slot by a linear scan. Anything that could place an item at a chosen position throws
 * NotSupportedException: the index setter and IList.Insert. RemoveAt, Remove and Clear only take
 * items out, so the remaining order holds. Contains, IndexOf and Remove use the list's own
 * equality, not the comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections
{

    /// <summary>
    /// Sorted list
    /// </summary>
    public class SortedList: IList
    {
        private List<object> _InternalCollection;
        private IComparer _Comparer;
        private object _SyncRoot = new object();

        public SortedList(IComparer comparer)
        {
            _InternalCollection = new List<object>();
            _Comparer = comparer;
        }

        public SortedList() : this(Comparer<object>.Default)
        { 

        }

        public SortedList(IEnumerable items) : this(items, Comparer<object>.Default)
        { 

        }

        /// <summary>
        /// Items are inserted one by one through Add, so input in any order ends up sorted. A null
        /// sequence throws before anything is added.
        /// </summary>
        public SortedList(IEnumerable items, IComparer comparer) : this(comparer)
        {
            if(items == null)
            {
                throw new ArgumentNullException("items");
            }

            foreach (var item in items)
            {
                this.Add(item);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        public int Add(object value)
        {//O(n) =(

            // The default position is the end, used when no existing item compares greater than
            // the new value.
            int position = _InternalCollection.Count;//at end
            for (int i = 0; i < this.Count; i++)
            {
                // Only a strictly greater item stops the scan, so equal items keep their insertion
                // order. For example, adding 3 to [1,3,5] stops at 5, returns index 2, and gives
                // [1,3,3,5].
                if (_Comparer.Compare(value, _InternalCollection[i]) < 0)
                {
                    position = i;
                    break;
                }
            }

            _InternalCollection.Insert(position, value);
            return position;
        }

        public void Clear()
        {
            _InternalCollection.Clear();
        }

        /// <summary>
        /// This matches by Equals, so an object the comparer ranks as equal but that is not Equal
        /// is not found.
        /// </summary>
        public bool Contains(object value)
        {
            return _InternalCollection.Contains(value);
        }

        public void Remove(object value)
        {
            _InternalCollection.Remove(value);
        }

        public int Count
        {
            get { return _InternalCollection.Count; }
        }

        public object SyncRoot
        {
            get { return _SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return true; }
        }

        public int IndexOf(object value)
        {
            return _InternalCollection.IndexOf(value);
        }

        void IList.Insert(int index, object item)
        { 
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            _InternalCollection.RemoveAt(index);
        }

        public object this[int index]
        {
            get
            {
                return _InternalCollection[index];
            }
            set
            {//don't support as it could break order

                throw new NotSupportedException();
            }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
            
        }

        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            // The list is first copied to a temporary array, then that array is copied into the
            // target starting at arrayIndex.
            Array.Copy(_InternalCollection.ToArray(), 0, array, arrayIndex, _InternalCollection.Count);
        }
    }
}
