/*
 * Keeps a list of items that each raise Disposed, and owns an array of IDisposable values. The
 * values are disposed in reverse order exactly once: when Dispose is called, when the finalizer
 * runs, or when every listed item has been disposed. Adding, inserting or replacing an item
 * subscribes to its Disposed event, and removing or clearing unsubscribes. Enumeration skips
 * disposed items, while Count, the indexer and IndexOf still include them.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.Native.WMI
{
    internal class DisposableCollection<TItem> : IList<TItem>, INotifyDisposable
        where TItem : INotifyDisposable
    {
        private IList<TItem> _InternalCollection;
        /// <summary>
        /// Null means disposed; IsDisposed reads this field.
        /// </summary>
        private IDisposable[] _Values;
        #region Event: Disposed

        public event EventHandler Disposed;

        public bool IsDisposed
        {
            get { return _Values == null; }
        }

        #endregion

        /// <summary>
        /// An empty array is accepted; disposal then disposes nothing but still raises Disposed.
        /// </summary>
        public DisposableCollection(params IDisposable[] values)
        {
            if (values == null)
                throw new ArgumentNullException("values");
            _Values = values;
            _InternalCollection = new List<TItem>();
        }

        private void OnItemAdded(TItem item)
        {
            item.Disposed += OnItemDisposed;
        }
        private void OnItemRemoved(TItem item)
        {
            item.Disposed -= OnItemDisposed;
        }
        private void Replace(int index, TItem item)
        {
            // The new item is stored before the old one is unsubscribed and the new one
            // subscribed.
            var oldItem = _InternalCollection[index];
            _InternalCollection[index] = item;
            OnItemRemoved(oldItem);
            OnItemAdded(item);
        }

        #region ICollection<TItem> Members

        public void Add(TItem item)
        {
            // Rejects default(TItem), which is null for reference types.
            if (object.Equals(item, default(TItem)))
                throw new ArgumentNullException("item");
            _InternalCollection.Add(item);
            OnItemAdded(item);
        }

        public void Clear()
        {
            // Unsubscribing first keeps cleared items from later triggering the collection's
            // disposal.
            foreach (var item in _InternalCollection)
            {
                OnItemRemoved(item);
            }
            _InternalCollection.Clear();
        }

        public bool Contains(TItem item)
        {
            return _InternalCollection.Contains(item);
        }

        public void CopyTo(TItem[] array, int arrayIndex)
        {
            _InternalCollection.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _InternalCollection.Count; }
        }

        public bool IsReadOnly
        {
            get { return _InternalCollection.IsReadOnly; }
        }

        public bool Remove(TItem item)
        {
            bool result = false;
            if (_InternalCollection.Remove(item))
            {
                result = true;
                OnItemRemoved(item);
            }           
            return result;
        }
        ~DisposableCollection()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        #region IEnumerable<TItem> Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<TItem> GetEnumerator()
        {
            // Filters out disposed items, so with three items of which one is disposed, Count is 3
            // but enumeration yields 2.
            return _InternalCollection.Where(x=>!x.IsDisposed).GetEnumerator();
        }

        #endregion

        #region IList<TItem> Members

        public TItem this[int index]
        {
            get
            {
                return _InternalCollection[index];
            }
            set
            {
                Replace(index, value);
            }
        }

        public int IndexOf(TItem item)
        {
            return _InternalCollection.IndexOf(item);
        }

        public void Insert(int index, TItem item)
        {
            _InternalCollection.Insert(index, item);
            OnItemAdded(item);
        }

        public void RemoveAt(int index)
        {
            var item = _InternalCollection[index];
            _InternalCollection.RemoveAt(index);
            OnItemRemoved(item);
        }

        private void Dispose(bool disposing)
        {
            if (_Values != null)
            {
                // The last value is disposed first, e.g. values (a, b) are disposed as b, then a.
                foreach (var value in _Values.Reverse())
                {
                    value.Dispose();
                }
                // Cleared before Disposed is raised, so handlers see IsDisposed as true and a
                // second call does nothing.
                _Values = null;
                OnDisposed();
            }
        }
        protected virtual void OnDisposed()
        {
            var disposedEventHandler = Disposed;
            if (disposedEventHandler != null)
            {
                disposedEventHandler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Event Handlers

        private void OnItemDisposed(object sender, EventArgs e)
        {
            // With items A and B, A's disposal leaves B alive and nothing happens; B's disposal
            // makes All true and disposes the collection.
            if (_InternalCollection.All(x => x.IsDisposed))
            {
                Dispose();
            }
        } 

        #endregion
    }
}
