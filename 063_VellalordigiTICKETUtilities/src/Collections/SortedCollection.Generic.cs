/*
 * Keeps items in the order set by an IComparer<T>, holding them in a List<T> that Add fills
 * through the BinaryInsert extension. Constructors given items pass each one through Add, and
 * enumeration, Count and CopyTo read the list as it stands.
 */
using Vellalor.digiTICKET.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    public class SortedCollection<T> : ICollection<T>
    {
        /// <summary>
        /// Only Add uses this; Contains and Remove ignore it.
        /// </summary>
        readonly IComparer<T> _Comparer;

        List<T> _InternalCollection = new List<T>();
        object _SyncRoot = new object();

        public SortedCollection(IComparer<T> comparer)
        {
            _Comparer = comparer;
            _InternalCollection = new List<T>();
        }

        public SortedCollection(IEnumerable<T> items)
            : this(items, Comparer<T>.Default)
        {
        }

        public SortedCollection(IEnumerable<T> items, IComparer<T> comparer)
            : this(comparer)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            // Items are inserted one at a time, so input order does not matter: 3, 1, 2 ends up as
            // 1, 2, 3.
            foreach (T item in items)
            {
                Add(item);
            }
        }

        #region ICollection Members

        public object SyncRoot
        {
            get { return _SyncRoot; }
        }

        public bool IsSynchronized
        {
            get { return true; }
        }

        #endregion ICollection Members

        #region IEnumerable<T> Members

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        public IEnumerator GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        public int Count
        {
            get { return _InternalCollection.Count; }
        }

        #endregion IEnumerable<T> Members

        #region ICollection<T> Members

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(T value)
        {
            // Searches the whole range 0 to Count with the stored comparer to choose where the
            // value goes, so the list stays ordered after every add.
            _InternalCollection.BinaryInsert(value, 0, _InternalCollection.Count, _Comparer, true);
        }

        public void Clear()
        {
            _InternalCollection.Clear();
        }

        public bool Contains(T item)
        {
            // List<T>.Contains is a linear search using default equality, not the sort comparer.
            return _InternalCollection.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        public bool Remove(T value)
        {
            // Removes only the first equal item; taking an element out of a sorted list leaves the
            // rest in order.
            return _InternalCollection.Remove(value);
        }

        #endregion ICollection<T> Members
    }
}
