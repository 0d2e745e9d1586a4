using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

// ReSharper disable CheckNamespace
// ReSharper disable RedundantUsingDirective
namespace Vellalor.digiTICKET.Utilities.Collections.Filtered
// ReSharper restore RedundantUsingDirective
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// This is a thread safe collection that only shows a subset of an observable collection.
    /// It implements INotifyCollectionChanged so it will work with things like the DataGrid and such.
    /// </summary>
    /// <typeparam name="T">
    /// The type of the objects in the collection
    /// </typeparam>
    public abstract class FilteredObservableCollectionBase<T> : IList<T>, INotifyCollectionChanged
    {
        /// <summary>
        /// A thread-safe object that is used to synchronize this collection.
        /// </summary>
        protected readonly object SyncRoot = new Object();

        /// <summary>
        /// Each item is held in exactly one of these two lists: _VisibleItems holds those that
        /// passed IsVisible when last placed, and _HiddenItems holds the rest. Count, the indexer
        /// and enumeration read only _VisibleItems.
        /// </summary>
        private IList<T> _HiddenItems;
        private IList<T> _VisibleItems;

        protected FilteredObservableCollectionBase()
            : base()
        {
            _HiddenItems = new List<T>();
            _VisibleItems = new List<T>();
        }

        /// <summary>
        /// A null collection gives an empty instance. Each item goes through Add, so IsVisible
        /// (which a subclass supplies) is called during base construction, before the subclass
        /// constructor body has run.
        /// </summary>
        protected FilteredObservableCollectionBase(IEnumerable<T> collection)
            : this()
        {
            if (collection != null)
            {
                foreach (var item in collection)
                {
                    Add(item);
                }
            }
        }

        /// <summary>
        /// The number of items in this collection
        /// </summary>
        public int Count
        {
            get
            {
                return _VisibleItems.Count;
            }
        }

        /// <summary>
        /// Whether this collection is read only
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Adds an item to this collection
        /// </summary>
        /// <param name="item">The item to add</param>
        public void Add(T item)
        {
            NotifyCollectionChangedEventArgs collectionChangedEventArgs;
            lock (SyncRoot)
            {
                // An index of -1 tells InsertItem to ask GetVisibleInsertIndex where the item
                // belongs.
                InsertItem(-1, item, out collectionChangedEventArgs);
            }
            // The event is raised after the lock is released, so handlers run without holding
            // SyncRoot. The args are null when the item went to the hidden list, and no event is
            // raised.
            if (collectionChangedEventArgs != null)
            {
                OnCollectionChanged(collectionChangedEventArgs);
            }
        }

        /// <summary>
        /// Clears the items from this collection
        /// </summary>
        public virtual void Clear()
        {
            NotifyCollectionChangedEventArgs collectionChangedEventArgs;
            lock (SyncRoot)
            {
                ClearItems(out collectionChangedEventArgs);
            }
            if (collectionChangedEventArgs != null)
            {
                OnCollectionChanged(collectionChangedEventArgs);
            }
        }

        /// <summary>
        /// Returns true if this collection contains the specified item, false otherwise.
        /// </summary>
        public bool Contains(T item)
        {
            // The item is looked up only in the list its current visibility points to. If its
            // visibility changed since it was last placed and RefreshItem has not run, this
            // returns false even though the item is stored.
            var items = IsVisible(item) ? _VisibleItems : _HiddenItems;
            return items.Contains(item);
        }

        /// <summary>
        /// Copies the items from this collection to another
        /// </summary>
        /// <param name="array">Where to copy the items to</param>
        /// <param name="arrayIndex">Where to begin the copy</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            _VisibleItems.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes a specific item from this collection
        /// </summary>
        /// <param name="item">The item to remove</param>
        /// <returns>True if the item was found and removed, false otherwise</returns>
        public virtual bool Remove(T item)
        {
            bool result;
            NotifyCollectionChangedEventArgs collectionChangedEventArgs;
            lock (SyncRoot)
            {
                result = RemoveItem(item, out collectionChangedEventArgs);
            }
            if (collectionChangedEventArgs != null)
            {
                OnCollectionChanged(collectionChangedEventArgs);
            }
            return result;
        }

        /// <summary>
        /// The getters read the lists without taking SyncRoot. Enumeration works on a copy taken
        /// under SyncRoot.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            lock (SyncRoot)
            {
                return _VisibleItems.ToList().GetEnumerator();
            }
        }

        public T this[int index]
        {
            get
            {
                return _VisibleItems[index];
            }
            set
            {
                NotifyCollectionChangedEventArgs collectionChangedEventArgs;
                lock (SyncRoot)
                {
                    ReplaceItem(index, value, out collectionChangedEventArgs);
                }

                // To be consistent with the Microsoft ObservableCollection this should be done without the lock
                var handler = CollectionChanged;
                if (collectionChangedEventArgs != null && handler != null)
                {
                    handler(this, collectionChangedEventArgs);
                }
            }
        }

        public virtual int IndexOf(T item)
        {
            return _VisibleItems.IndexOf(item);
        }

        public virtual void Insert(int index, T item)
        {
            NotifyCollectionChangedEventArgs collectionChangedEventArgs;
            lock (SyncRoot)
            {
                InsertItem(index, item, out collectionChangedEventArgs);
            }
            if (collectionChangedEventArgs != null)
            {
                OnCollectionChanged(collectionChangedEventArgs);
            }
        }

        public virtual void RemoveAt(int index)
        {
            // The index is a visible position. It is turned into an item and removed by value, so
            // with duplicates the first match is removed, which may not be the one at this index.
            Remove(_VisibleItems[index]);
        }

        /// <summary>
        /// This moves an item between the two lists. isVisible is the new state. It throws if the
        /// item is not in the list it is leaving, and it produces an Add or Remove event at the
        /// item's visible position. An item made visible is placed by GetVisibleInsertIndex, not at
        /// its old spot.
        /// </summary>
        private void ChangeItemVisiblility(T item, bool isVisible, out NotifyCollectionChangedEventArgs collectionChangedEventArgs)
        {
            collectionChangedEventArgs = null;
            if (isVisible)
            {
                if (!_HiddenItems.Remove(item))
                {
                    throw new InvalidOperationException("Unable to locate device");
                }
                int visibleInsertIndex = GetVisibleInsertIndex(item);
                _VisibleItems.Insert(visibleInsertIndex, item);

                collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, visibleInsertIndex);
            }
            else
            {
                // The index is read before the removal because a Remove event needs the item's old
                // position.
                int visibleRemoveIndex = _VisibleItems.IndexOf(item);
                if (!_VisibleItems.Remove(item))
                {
                    throw new InvalidOperationException("Unable to locate device");
                }
                _HiddenItems.Add(item);
                collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, visibleRemoveIndex);
            }
        }

        protected void ClearItems(out NotifyCollectionChangedEventArgs collectionChangedEventArgs)
        {
            collectionChangedEventArgs = null;
            if (_VisibleItems.Count > 0)
            {
                // A single Reset event stands for the whole clear, not one Remove per item. When
                // nothing was visible, no event is raised even though hidden items are still
                // cleared.
                collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                while (_VisibleItems.Count > 0)
                {
                    // OnItemRemoved is called before each removal, so a subclass hook still sees
                    // the item in the list.
                    OnItemRemoved(_VisibleItems[0]);
                    _VisibleItems.RemoveAt(0);
                }
            }
            while (_HiddenItems.Count > 0)
            {
                OnItemRemoved(_HiddenItems[0]);
                _HiddenItems.RemoveAt(0);
            }
        }

        /// <summary>
        /// By default items are appended. Subclasses can override this to keep the visible list in
        /// order. It is also used when a hidden item becomes visible.
        /// </summary>
        protected virtual int GetVisibleInsertIndex(T item)
        {
            return _VisibleItems.Count;
        }

        protected void InsertItem(int index, T item, out NotifyCollectionChangedEventArgs collectionChangedEventArgs)
        {
            // A hidden item ignores the requested index and is appended to _HiddenItems.
            // OnItemAdded is called for hidden and visible items alike.
            if (IsVisible(item))
            {
                // Insert passes the caller's index straight through. Only a negative index falls
                // back to GetVisibleInsertIndex. For example, Insert(0, x) places x first,
                // whatever order the subclass defines.
                if (index < 0)
                {
                    index = GetVisibleInsertIndex(item);
                }
                _VisibleItems.Insert(index, item);
                collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index);
            }
            else
            {
                _HiddenItems.Add(item);
                collectionChangedEventArgs = null;
            }
            OnItemAdded(item);
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
        {
            var handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        protected virtual void OnItemAdded(T item)
        {

        }

        protected virtual void OnItemRemoved(T item)
        {

        }

        protected abstract bool IsVisible(T item);

        protected void Refresh()
        {
            // make a copy so a change event wont cause a second refresh on an item that was already refreshed
            T[] snapshot;
            lock (SyncRoot)
            {
                snapshot = (_HiddenItems.Concat(_VisibleItems)).ToArray();
            }
            foreach (var item in snapshot)
            {
                RefreshItem(item);
            }
        }

        protected void RefreshItem(T item)
        {
            NotifyCollectionChangedEventArgs collectionChangedEventArgs;
            lock (SyncRoot)
            {
                var isNowVisible = IsVisible(item);
                // The item is checked in the list matching its old state. If it is already where
                // its visibility says it belongs, nothing changes and no event is raised.
                var items = isNowVisible ? _HiddenItems : _VisibleItems;
                if (items.Contains(item))
                {
                    ChangeItemVisiblility(item, isNowVisible, out collectionChangedEventArgs);
                }
                else
                {
                    collectionChangedEventArgs = null;
                }
            }
            if (collectionChangedEventArgs != null)
            {
                OnCollectionChanged(collectionChangedEventArgs);
            }
        }

        protected bool RemoveItem(T item, out NotifyCollectionChangedEventArgs collectionChangedEventArgs)
        {
            collectionChangedEventArgs = null;
            bool result;
            // Removal trusts the item's current visibility. An item whose visibility changed
            // without a refresh is searched in the wrong list and is not removed, and the method
            // returns false.
            if (IsVisible(item))
            {
                var visibleRemoveIndex = _VisibleItems.IndexOf(item);
                result = _VisibleItems.Remove(item);
                if (visibleRemoveIndex > -1)
                {
                    collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, visibleRemoveIndex);
                }
            }
            else
            {
                result = _HiddenItems.Remove(item);
            }
            if (result)
            {
                OnItemRemoved(item);
            }
            return result;
        }

        protected void ReplaceItem(int index, T item, out NotifyCollectionChangedEventArgs collectionChangedEventArgs)
        {
            collectionChangedEventArgs = null;
            // The index is a position in the visible list; a hidden value replaces the visible
            // entry there by moving out of view, which raises a Remove event.
            if (IsVisible(item))
            {
                var originalItem = _VisibleItems[index];
                // When the replacement equals the current entry, nothing happens: no hooks run and
                // no event is raised.
                if (!object.Equals(originalItem, item))
                {
                    OnItemRemoved(originalItem);
                    _VisibleItems[index] = item;
                    OnItemAdded(item);
                    collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, originalItem, index);
                }
            }
            else
            {
                var originalItem = _VisibleItems[index];
                OnItemRemoved(originalItem);
                _VisibleItems.RemoveAt(index);
                _HiddenItems.Add(item);
                OnItemAdded(item);
                collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, originalItem, index);
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
