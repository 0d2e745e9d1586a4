/*
 * Keeps items in comparer order as they are added and raises collection-change events carrying the
 * index where each item landed. The non-generic class holds a private list and finds the slot by a
 * linear scan. The generic class reuses ObservableCollection<T> and overrides only InsertItem, so
 * every Add or Insert is redirected to a slot found by binary search.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    public class SortedObservableCollection : ICollection, INotifyCollectionChanged
    {
        /// <summary>
        /// Both other constructors end here. The comparer is stored without a null check, so a null
        /// comparer fails only at the first Add that has an element to compare against.
        /// </summary>
        public SortedObservableCollection(IComparer comparer)
        {
            _Comparer = comparer;
            _InternalCollection = new List<Object>();
        }

        public SortedObservableCollection()
            : this(Comparer<Object>.Default)
        {
        }

        public SortedObservableCollection(IEnumerable items)
            : this(items, Comparer<Object>.Default)
        {
        }

        public SortedObservableCollection(IEnumerable items, IComparer comparer)
            : this(comparer)
        {
            if (items == null)
            {
                throw new ArgumentNullException(@"items");
            }
            // Items go through Add one at a time, so each is placed and announced individually,
            // though no handler can be subscribed yet during construction.
            foreach (var obj in items)
            {
                Add(obj);
            }
        }

        private readonly IComparer _Comparer;

        private List<Object> _InternalCollection = new List<Object>();
        private Object       _SyncRoot = new Object();

        public IEnumerator GetEnumerator()
        {
            return _InternalCollection.GetEnumerator();
        }

        public void CopyTo(Array array, Int32 arrayIndex)
        {
            Array.Copy(_InternalCollection.ToArray(), 0, array, arrayIndex, _InternalCollection.Count);
        }

        public Int32 Count
        {
            get { return _InternalCollection.Count; }
        }

        public Object SyncRoot
        {
            get { return _SyncRoot; }
        }

        public Boolean IsSynchronized
        {
            get { return true; }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public void Add(Object value)
        {
            // The scan looks for the first element that the new value sorts strictly before; if
            // there is none, the value goes at the end. Equal items therefore keep insertion
            // order: adding 3 to [1, 3, 3, 5] stops at 5 and inserts at index 3.
            var index = _InternalCollection.Count;
            for(var i = 0; i < Count; i++)
            {
                if (_Comparer.Compare(value, _InternalCollection[i]) < 0)
                {
                    index = i;
                    break;
                }
            }

            _InternalCollection.Insert(index, value);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value, index));
        }

        public void Clear()
        {
            _InternalCollection.Clear();
            // Reset carries no item list, so listeners must reread the whole collection.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public Boolean Remove(Object value)
        {
            // IndexOf matches by Equals, not by the comparer, and only the first match is removed.
            // The returned flag tells whether anything was removed.
            var index = _InternalCollection.IndexOf(value);
            if (index > -1)
            {
                _InternalCollection.RemoveAt(index);
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, value, index));
            }

            return index > -1;
        }

        public void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
        {
            // Copying the handler to a local means an unsubscribe on another thread between the
            // null check and the call cannot lead to invoking null.
            var eventHandler = CollectionChanged;
            if (eventHandler != null)
            {
                eventHandler(this, eventArgs);
            }
        }
    }

    public class SortedObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        public SortedObservableCollection(IComparer<T> comparer)
        {
            _Comparer = comparer;
        }

        public SortedObservableCollection(IEnumerable<T> items)
            : this(items, Comparer<T>.Default)
        {
        }

        /// <summary>
        /// Items are added one by one and placed by comparer.
        /// </summary>
        public SortedObservableCollection(IEnumerable<T> items, IComparer<T> comparer)
            : this(comparer)
        {
            if (items == null)
            {
                throw new ArgumentNullException(@"items");
            }
            foreach (var item in items)
            {
                Add(item);
            }
        }

        private readonly IComparer<T> _Comparer;

        protected override void InsertItem(Int32 index, T item)
        {
            // The index the caller asked for is discarded. The slot is recomputed by
            // GetBinaryInsertIndex over the range 0 to Count with the stored comparer, and the
            // base class raises its Add event with that computed index.
            index = Vellalor.digiTICKET.Utilities.ExtensionMethods.GetBinaryInsertIndex(this, item, 0, Count, _Comparer, true);
            base.InsertItem(index, item);
        }
    }
}
