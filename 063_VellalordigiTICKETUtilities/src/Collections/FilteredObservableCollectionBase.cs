/*
 * Keeps a list whose items are split between a visible list and a hidden list by an abstract
 * IsVisible test that a derived class supplies, and exposes only the visible part through IList<T>
 * members such as Count, the indexer, CopyTo and enumeration. Each mutator takes SyncRoot and
 * hands off to a protected worker (InsertItem, RemoveItem, ReplaceItem, ClearItems). The worker
 * moves items and builds event args, and the mutator raises CollectionChanged after the lock is
 * released. Changes that touch only hidden items usually produce no event. Derived classes choose
 * visible positions through GetVisibleInsertIndex, observe membership through OnItemAdded and
 * OnItemRemoved, and re-run the filter with Refresh or RefreshItem when an item's state changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Collections
{
    public abstract class FilteredObservableCollectionBase<T> : IList<T>, INotifyCollectionChanged
    {
        /// <summary>
        /// Guards both inner lists; mutators hold it while the lists change but release it before
        /// raising CollectionChanged, so handlers run outside the lock.
        /// </summary>
        protected readonly object SyncRoot = new object();

        protected FilteredObservableCollectionBase()
        {
            _HiddenItems = new List<T>();
            _VisibleItems = new List<T>();
        }

        /// <summary>
        /// Items are routed through Add one at a time, so IsVisible and GetVisibleInsertIndex run
        /// on the derived instance before the derived constructor body has executed; a null
        /// collection just yields an empty instance.
        /// </summary>
        protected FilteredObservableCollectionBase(IEnumerable<T> collection) : this()
        {
            if(collection != null)
            {
                foreach(var item in collection)
                {
                    Add(item);
                }
            }
        }

        /// <summary>
        /// Each added item goes into one of these two lists, chosen by IsVisible when it was added
        /// or last refreshed; only _VisibleItems is observable through the indexer, Count and
        /// enumeration.
        /// </summary>
        private IList<T> _VisibleItems;
        private IList<T> _HiddenItems;

        #region IList<T> Members

        /// <summary>
        /// Counts visible items only, so a collection holding nothing but hidden items reports
        /// zero.
        /// </summary>
        public int Count { get { return _VisibleItems.Count; } }
        public bool IsReadOnly { get { return false; } }

        public virtual IEnumerator<T> GetEnumerator()
        {
            return _VisibleItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Searches whichever list the current filter assigns the item to, so a hidden item is
        /// reported as contained even though enumeration never yields it.
        /// </summary>
        public bool Contains(T item)
        {
            return (IsVisible(item) ? _VisibleItems.Contains(item) : _HiddenItems.Contains(item));
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _VisibleItems.CopyTo(array, arrayIndex);
        }

        public virtual void Add(T item)
        {
            NotifyCollectionChangedEventArgs collectionChangedEventArgs;
            //acquire the lock for changing the inner lists
            lock (SyncRoot)
            {
                // An index of -1 tells InsertItem to ask GetVisibleInsertIndex for the position.
                InsertItem( -1, item, out collectionChangedEventArgs );
            }

            //Notify we changed the list with the appropriate event
            if(collectionChangedEventArgs != null)
            {
                OnCollectionChanged(collectionChangedEventArgs);
            }
        }

        public virtual void Clear()
        {
            NotifyCollectionChangedEventArgs eventArgs;
            //acquire the lock for chanigng the inner lists
            lock (SyncRoot)
            {
                ClearItems( out eventArgs );
            }

            //Fire the event if one occurred
            if(eventArgs != null)
            {
                OnCollectionChanged(eventArgs);
            }
        }

        public virtual bool Remove(T item)
        {
            bool result;
            NotifyCollectionChangedEventArgs e;
            //acquire the lock for chanigng the inner lists
            lock (SyncRoot)
            {
                // False when the item is not found in the list chosen by its current IsVisible
                // result.
                result = RemoveItem( item, out e );
            }

            //Fire the collection changed event
            if(e != null)
            {
                OnCollectionChanged(e);
            }

            return result;
        }

        public virtual int IndexOf(T item)
        {
            // The result is a position in the visible view, so a hidden item reports -1.
            return IsVisible(item) ? _VisibleItems.IndexOf(item) : -1;
        }

        public virtual void Insert(int index, T item)
        {
            NotifyCollectionChangedEventArgs eventArgs;
            //acquire the lock for changing the inner lists
            lock (SyncRoot)
            {
                InsertItem( index, item, out eventArgs );
            }

            //Fire the collection changed event
            if(eventArgs != null)
            {
                OnCollectionChanged(eventArgs);
            }
        }

        public virtual void RemoveAt(int index)
        {
            // Removal goes by value through Remove, so with duplicates the first equal visible
            // item is the one removed.
            Remove(_VisibleItems[index]);
        }

        public T this[int index] { 
            get { return _VisibleItems[index]; }
            set
            {
                NotifyCollectionChangedEventArgs eventArgs;
                lock (SyncRoot)
                {
                    // An out-of-range index throws here before any list changes; assigning an item
                    // equal to the current one changes nothing and raises no event.
                    ReplaceItem( index, value, out eventArgs );
                }

                var handler = _collectionChanged;
                if(eventArgs != null && handler != null)
                {
                    handler(this, eventArgs);
                }
            }
        }

        #endregion

        #region INotifyCollectionChanged Members

        private NotifyCollectionChangedEventHandler _collectionChanged;
        /// <summary>
        /// Notifies listeners of changes to this <typeparamref name="T"/> collection.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            // Subscribes without a lock: combine with a snapshot, then store only if the field
            // still holds that snapshot; if another thread changed it meanwhile, CompareExchange
            // returns the newer value and the loop retries with it.
            add
            {
                NotifyCollectionChangedEventHandler current = _collectionChanged;
                NotifyCollectionChangedEventHandler previous;
                do
                {
                    previous = current;
                    var combined = (NotifyCollectionChangedEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref _collectionChanged, combined, previous);
                } while(current != previous);
            }
            // Same retry loop as add, using Delegate.Remove; removing a handler that was never
            // subscribed leaves the invocation list as it was.
            remove
            {
                NotifyCollectionChangedEventHandler current = _collectionChanged;
                NotifyCollectionChangedEventHandler previous;
                do
                {
                    previous = current;
                    var reduced = (NotifyCollectionChangedEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref _collectionChanged, reduced, previous);
                } while(current != previous);
            }
        }

        #endregion

        /// <summary>
        /// Determines whether this item should be included in the list of visible items
        /// </summary>
        /// <param name="item">The item</param>
        protected abstract bool IsVisible(T item);

        /// <summary>
        /// Appends by default: with three visible items it returns 3. An override can keep an
        /// ordering, but the result must lie between 0 and the visible count or the list insertion
        /// throws.
        /// </summary>
        protected virtual int GetVisibleInsertIndex(T item)
        {
            return _VisibleItems.Count;
        }

        #region Private/Protected Methods

        /// <summary>
        /// The caller must hold SyncRoot and raise the returned args afterwards. A negative index
        /// means GetVisibleInsertIndex picks the slot; a given index is used only for visible
        /// items, while a hidden item is appended to the hidden list with null args. OnItemAdded
        /// runs in both cases, still inside the lock.
        /// </summary>
        protected void InsertItem(int index, T item, out NotifyCollectionChangedEventArgs collectionChangedEventArgs)
        {
            if(IsVisible(item))
            {
                if(index < 0)
                {
                    index = GetVisibleInsertIndex(item);
                }
                _VisibleItems.Insert(index, item);
                collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index);
            } else
            {
                _HiddenItems.Add(item);
                collectionChangedEventArgs = null;
            }

            OnItemAdded(item);
        }

        protected virtual void OnItemAdded(T item)
        {
            
        }

        /// <summary>
        /// The list searched depends on the item's current IsVisible result, so an item whose state
        /// changed without a RefreshItem call is looked for in the other list and not found.
        /// </summary>
        protected bool RemoveItem(T item, out NotifyCollectionChangedEventArgs collectionChangedEventArgs)
        {
            var result = false;
            collectionChangedEventArgs = null;

            if (IsVisible(item)) 
            {
                // The index is taken before removal so the Remove event reports the position the
                // item had; List.Remove drops the first equal item, the same one IndexOf found.
                var index = _VisibleItems.IndexOf(item);

                result = _VisibleItems.Remove(item);

                if(index >= 0)//if the item was not found the index is -1 and nothing was removed
                {
                    collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index);
                }
            } else
            {
                // A hidden removal can return true while the args stay null, so listeners hear
                // nothing.
                result = _HiddenItems.Remove(item);
            }

            // Hooks fire only when an item was actually taken out.
            if(result)
            {
                OnItemRemoved(item);
            }

            return result;
        }

        protected virtual void OnItemRemoved(T item)
        {

        }

        /// <summary>
        /// The index is a position in the visible list; a new item the filter hides replaces the
        /// visible item there by moving out of view, which raises a Remove event.
        /// </summary>
        protected void ReplaceItem(int index, T item, out NotifyCollectionChangedEventArgs collectionChangedEventArgs)
        {
            collectionChangedEventArgs = null;

            T old;
            if(IsVisible(item))
            {
                old = _VisibleItems[index];

                // Replacing an item with an equal one is a no-op: no hooks and no event.
                if(!object.Equals(old, item))
                {
                    OnItemRemoved(old);
                    _VisibleItems[index] = item;
                    OnItemAdded(item);
                    collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(
                        NotifyCollectionChangedAction.Replace, item, old, index);
                }
            } else
            {
                // Example: visible [a, b, c], setting index 1 to a hidden h removes b, stores h in
                // the hidden list and reports Remove of b at index 1; Count drops from 3 to 2.
                old = _VisibleItems[index];
                OnItemRemoved(old);
                _VisibleItems.RemoveAt(index);
                _HiddenItems.Add(item);
                OnItemAdded(item);
                collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(
                    NotifyCollectionChangedAction.Remove, old, index);
            }
        }

        /// <summary>
        /// One Reset is produced only if something was visible; hidden items are dropped without an
        /// event. OnItemRemoved is called for every item, visible ones first, front to back.
        /// </summary>
        protected void ClearItems(out NotifyCollectionChangedEventArgs collectionChangedEventArgs)
        {
            collectionChangedEventArgs = null;
            if(_VisibleItems.Count > 0)
            {
                collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
                while(_VisibleItems.Count > 0)//using a for loop will cause issues with indexes
                {
                    OnItemRemoved(_VisibleItems[0]);
                    _VisibleItems.RemoveAt(0);
                }
            }
            while(_HiddenItems.Count > 0)//using a for loop will cause issues with indexes
            {
                OnItemRemoved(_HiddenItems[0]);
                _HiddenItems.RemoveAt(0);
            }
        }

        /// <summary>
        /// Refreshes the items in this collection - ulikely to be called, onyl use scenario is an items matadata has changed and affects IsVisible and GetVisibleInsertIndex
        /// </summary>
        protected void Refresh()
        {
            // Snapshot into an array because RefreshItem moves items between the two lists that
            // would otherwise be enumerated.
            var items = _HiddenItems.Concat(_VisibleItems).ToArray();

            foreach(var item in items)
            {
                RefreshItem(item);
            }
        }

        protected void RefreshItem(T item)
        {
            //Don't want to refresh if we don't need a refresh
            NotifyCollectionChangedEventArgs eventArgs;
            //acquire the lock for chanigng the inner lists
            lock (SyncRoot)
            {
                // needsChange holds the new visibility, so a now-visible item is looked for in the
                // hidden list and vice versa. If it is not there, it already sits in the right
                // list or is not in the collection, and nothing moves.
                bool needsChange = IsVisible(item);
                IList<T> inList = needsChange ? _HiddenItems : _VisibleItems;

                if(!inList.Contains(item))
                {
                    eventArgs = null;//nothing to mave, dont bother
                } else
                {
                    ChangeItemVisiblility(item, needsChange, out eventArgs);
                }
            }

            
            if(eventArgs != null)
            {
                OnCollectionChanged(eventArgs);
            }
        }

        

        /// <summary>
        /// The caller holds SyncRoot and has confirmed the item is in the source list. OnItemAdded
        /// and OnItemRemoved are not called because the item stays in the collection.
        /// </summary>
        private void ChangeItemVisiblility(T item, bool isVisible, out NotifyCollectionChangedEventArgs collectionChangedEventArgs)
        {
            collectionChangedEventArgs = null;

            if(isVisible)
            {
                if(!_HiddenItems.Remove(item))
                {
                    throw new InvalidOperationException("Unable to locate device");
                }
                // A newly visible item goes where GetVisibleInsertIndex says, and the Add event
                // carries that index.
                var index = GetVisibleInsertIndex(item);
                _VisibleItems.Insert(index, item);

                collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index);
            } else
            {
                // Captured before removal so the Remove event names the position the item left.
                var index = _VisibleItems.IndexOf(item);
                if(!_VisibleItems.Remove(item))
                {
                    throw new InvalidOperationException("Unable to locate device");
                }
                _HiddenItems.Add(item);
                collectionChangedEventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index);
            }
        }

        /// <summary>
        /// Raised after Add, Insert, Remove, Clear and RefreshItem once the lock is released;
        /// derived classes can override to intercept those notifications.
        /// </summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
        {
            if(_collectionChanged != null)
            {
                _collectionChanged(this, eventArgs);
            }
        }

        #endregion
    }
}
