/*
 * Holds objects in ascending order under a non-generic IComparer, in a List<object> that Add keeps
 * sorted by a linear scan. Constructors given items feed each one through Add, and enumeration,
 * Count and CopyTo read the list in its current order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    public class SortedCollection : ICollection
    {
        readonly IComparer _Comparer;
        List<object> _InternalCollection = new List<object>();
        object _SyncRoot = new object();

        public SortedCollection(IComparer comparer)
        {
            _Comparer = comparer;
            _InternalCollection = new List<object>();
        }

        /// <summary>
        /// Comparer&lt;object&gt;.Default compares items through their own IComparable.
        /// </summary>
        public SortedCollection()
            : this(Comparer<object>.Default)
        {
        }

        public SortedCollection(IEnumerable items)
            : this(items, Comparer<object>.Default)
        {
        }

        public SortedCollection(IEnumerable items, IComparer comparer)
            : this(comparer)
        {
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            foreach (object item in items)
            {
                Add(item);
            }
        }

        #region ICollection Members

        public IEnumerator GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        public void CopyTo(Array array, int arrayIndex)
        {
            // Copies a ToArray snapshot into the target array, starting at arrayIndex.
            Array.Copy(_InternalCollection.ToArray(), 0, array, arrayIndex, _InternalCollection.Count);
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

        #endregion ICollection Members

        /// <summary>
        /// Scans from the front and inserts before the first element that compares greater; if none
        /// does, including on an empty list, the value is appended. Equal values land after
        /// existing ones: adding 3 to [1,3,5] tests 3&lt;1 no, 3&lt;3 no, 3&lt;5 yes, giving
        /// [1,3,3,5].
        /// </summary>
        public void Add(object value)
        {
            bool inserted = false;

            for (int i = 0; i < Count; i++)
            {
                if (_Comparer.Compare(value, _InternalCollection[i]) < 0)
                {
                    _InternalCollection.Insert(i, value);
                    inserted = true;
                    break;
                }
            }

            if (!inserted)
            {
                _InternalCollection.Add(value);
            }
        }

        public void Clear()
        {
            _InternalCollection.Clear();
        }

        public bool Remove(object value)
        {
            // Uses default equality and removes only the first match; the rest stay in order.
            return _InternalCollection.Remove(value);
        }
    }
}
