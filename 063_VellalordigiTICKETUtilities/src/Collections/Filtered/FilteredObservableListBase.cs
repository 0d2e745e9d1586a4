/*
 * Maintains a filtered view of a list. _AllItems holds every item in source order, while the
 * inherited ObservableList holds only those for which IsVisible returns true, in the same relative
 * order. The overridden item hooks update both lists. When _AllItems raises
 * INotifyCollectionChanged, its events move items into and out of the visible list, and several
 * hooks skip their own base call so nothing is inserted twice. Refresh re-evaluates IsVisible for
 * every item, and DelegateFilteredObservableList supplies the predicate as a delegate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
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
    public abstract class FilteredObservableListBase<T> : ObservableList<T>
    {
        /// <summary>
        /// Every item, visible or hidden, in source order; when built from an IList it is that list
        /// itself, not a copy.
        /// </summary>
        private IList<T> _AllItems;

        protected FilteredObservableListBase()
            : base()
        {
            Init();
        }

        protected FilteredObservableListBase(IEqualityComparer<T> comparer)
            : base(comparer)
        {
            Init();
        }

        /// <summary>
        /// The sequence is copied into a new List; like every constructor here, this fills only
        /// _AllItems, and the visible list stays empty until Refresh runs.
        /// </summary>
        protected FilteredObservableListBase(IEnumerable<T> items)
            : base()
        {
            Init(items);
        }

        protected FilteredObservableListBase(IEnumerable<T> items, IEqualityComparer<T> comparer)
            : base(comparer)
        {
            Init(items);
        }

        /// <summary>
        /// The given list becomes _AllItems directly, so changes made to it elsewhere reach this
        /// class only through its change events, if it raises them.
        /// </summary>
        protected FilteredObservableListBase(IList<T> items)
            : base()
        {
            Init(items);
        }

        protected FilteredObservableListBase(IList<T> items, IEqualityComparer<T> comparer)
            : base(comparer)
        {
            Init(items);
        }

        protected FilteredObservableListBase(Int32 capacity)
            : base(capacity)
        {
            Init();
        }

        protected FilteredObservableListBase(Int32 capacity, IEqualityComparer<T> comparer)
            : base(capacity, comparer)
        {
            Init();
        }

        /// <summary>
        /// Appends to _AllItems and returns the item's visible index, or -1 when IsVisible rejects
        /// it.
        /// </summary>
        protected override Int32 AddItem(T item)
        {
            _AllItems.Add(item);
            Int32 index = -1;
            if (IsVisible(item))
            {
                // Hidden items return -1 because they get no visible index. An observable source
                // has already placed the item in this list through its change handler.
                index = _AllItems is INotifyCollectionChanged ? GetVisibleItemIndex(item) : base.AddItem(item);
            }
            return index;
        }

        private Int32 GetAllItemsIndex(T item)
        {
            return _AllItems.IndexOf(item, EqualityComparer);
        }

        /// <summary>
        /// Counts visible items that come before the first match in _AllItems. Example: all [a, b,
        /// c] with b hidden gives c the index 1; a hidden or absent item gives -1.
        /// </summary>
        private Int32 GetVisibleItemIndex(T item)
        {
            Int32 result = -1;
            if (IsVisible(item))
            {
                Int32 index = 0;
                foreach (T visibleItem in _AllItems)
                {
                    if (EqualityComparer.Equals(item, visibleItem))
                    {
                        result = index;
                        break;
                    }
                    if (IsVisible(visibleItem))
                    {
                        ++index;
                    }
                }
            }
            return result;
        }

        private void Init()
        {
            Init(new List<T>());
        }

        private void Init(IEnumerable<T> items)
        {
            Init(new List<T>(items));
        }

        /// <summary>
        /// Init must not call IsVisible: it runs from the base constructor, before
        /// DelegateFilteredObservableList has stored its delegate. Property changes are forwarded
        /// only for a source that also raises collection changes.
        /// </summary>
        private void Init(IList<T> items)
        {
            _AllItems = items;
            INotifyCollectionChanged observableItems = items as INotifyCollectionChanged;
            if (observableItems != null)
            {
                observableItems.AddWeakCollectionChangedHandler(OnNotifyItemsCollectionChanged);

                var inotify = items as INotifyPropertyChanged;
                if (inotify != null)
                    inotify.AddWeakPropertyChangedHandler(OnNotifyPropertyChanged);
            }
        }

        /// <summary>
        /// Inserts an item to this collection at the specified index
        /// </summary>
        /// <param name="index">The index to insert the item at</param>
        /// <param name="item">The item to insert</param>
        protected override void InsertItem(Int32 index, T item)
        {
            // The new item goes into _AllItems just before the visible item it displaces. Example:
            // visible [a, c], all [a, b, c], inserting x at 1 finds c at 2, giving all [a, b, x,
            // c].
            if (index < Count)
            {
                _AllItems.Insert(GetAllItemsIndex(this[index]), item);
            }
            else
            {
                _AllItems.Add(item);
            }
            // With an observable _AllItems, the Insert above has already raised an event that
            // placed the item in the visible list.
            if (IsVisible(item) && !(_AllItems is INotifyCollectionChanged))
            {
                base.InsertItem(index, item);
            }
        }

        /// <summary>
        /// Keeps the visible list in step with changes to an observable _AllItems; _AllItems itself
        /// is never touched here.
        /// </summary>
        private void OnNotifyItemsCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset from the source clears the visible list and rebuilds it from _AllItems.
                IEnumerable<T> removed;
                // The base method is called so that _AllItems, which the source has just reset, is
                // not cleared again.
                base.TryClearItems(out removed);
                Refresh();
            }
            else
            {
                // Old items leave the visible list through the base method; items that were not
                // shown give -1 and are skipped. A Move arrives as both old and new items, so the
                // item is removed and then reinserted.
                if (e.OldItems != null)
                {
                    foreach (Object oldItem in e.OldItems)
                    {
                        T item = (T)oldItem;
                        Int32 index = this.IndexOf(item, EqualityComparer);
                        if (index > -1)
                        {
                            base.RemoveItemAt(index);
                        }
                    }
                }
                // New items go to the position GetVisibleItemIndex derives from their new place in
                // _AllItems; hidden ones give -1.
                if (e.NewItems != null)
                {
                    foreach (Object newItem in e.NewItems)
                    {
                        T item = (T)newItem;
                        int index = GetVisibleItemIndex(item);
                        if (index > -1)
                        {
                            base.InsertItem(index, item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-raises the source's property changes as this list's own, by name.
        /// </summary>
        private void OnNotifyPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// index counts the visible items met so far, which is where the current item belongs.
        /// Example: all [a, b, c] with b newly visible and visible list [a, c]: a keeps 0, b is
        /// missing so it is inserted at 1, c is found, and index ends at 3.
        /// </summary>
        public void Refresh()
        {
            Int32 index = 0;
            foreach (T item in _AllItems)
            {
                Boolean isVisible = IsVisible(item);
                Int32 currentIndex = IndexOf(item);
                if (isVisible)
                {
                    if (currentIndex == -1)
                    {
                        base.InsertItem(index, item);
                    }
                    ++index;
                }
                else
                {
                    // A hidden item that is still shown is removed at the running index, which
                    // relies on the visible list keeping _AllItems order.
                    if (currentIndex > -1)
                    {
                        base.RemoveItemAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Removes an item from this collection at the specified index
        /// </summary>
        /// <param name="index">The index at which to remove the item</param>
        /// <returns>This returns the item removed</returns>
        protected override T RemoveItemAt(Int32 index)
        {
            // Removing from the visible list first means an observable _AllItems, whose RemoveAt
            // raises an event, finds the item already gone and does not remove it twice.
            T item = base.RemoveItemAt(index);
            _AllItems.RemoveAt(GetAllItemsIndex(item));
            return item;
        }

        protected override T SetItem(Int32 index, T item)
        {
            // index is a visible position; the item there is located in _AllItems and overwritten.
            // The visible list then either takes the new item in place or drops the entry when the
            // new item is hidden, returning what the base call returns.
            int allIndex = GetAllItemsIndex(GetItem(index));
            _AllItems[allIndex] = item;
            return IsVisible(item) ? base.SetItem(index, item) : base.RemoveItemAt(index);
        }

        /// <summary>
        /// Clears all the items from this collection
        /// </summary>
        /// <param name="result">The list of all the items removed</param>
        /// <returns>True if successful, false if the clear was aborted for some reason</returns>
        protected override Boolean TryClearItems(out IEnumerable<T> result)
        {
            // Clears the full list first, then the visible list, whose removed items are reported
            // through result.
            _AllItems.Clear();
            return base.TryClearItems(out result);
        }

        /// <summary>
        /// Tries to remove an item from this collection
        /// </summary>
        /// <param name="item">The item to remove</param>
        /// <param name="index">Where the item was removed</param>
        /// <returns>True if the remove was successful, false if not</returns>
        protected override Boolean TryRemoveItem(T item, out Int32 index)
        {
            // Hidden items are removed only from _AllItems and leave index at -1. For a visible
            // item, the && skips the base removal when _AllItems does not hold it.
            index = -1;
            return IsVisible(item) ? RemoveFromAllItems(item) && base.TryRemoveItem(item, out index) : RemoveFromAllItems(item);
        }

        /// <summary>
        /// Removes the first match under EqualityComparer; returns false when there is none.
        /// </summary>
        private Boolean RemoveFromAllItems(T item)
        {
            Int32 allIndex = GetAllItemsIndex(item);
            if (allIndex < 0)
            {
                return false;
            }
            _AllItems.RemoveAt(allIndex);
            return true;
        }

        /// <summary>
        /// Decides membership of the visible list on every add, insert, set, remove and refresh;
        /// when its answer for an item changes, the lists only follow after Refresh.
        /// </summary>
        protected abstract bool IsVisible(T item);
    }

    /// <summary>
    /// Filters with a caller-supplied predicate; every constructor rejects a null predicate with
    /// ArgumentNullException.
    /// </summary>
    public class DelegateFilteredObservableList<T> : FilteredObservableListBase<T>
    {
        private Func<T, Boolean> _IsVisibleDelegate;

        public DelegateFilteredObservableList(Func<T, Boolean> isVisibleDelegate)
            : base()
        {
            if (isVisibleDelegate == null)
            {
                throw new ArgumentNullException("isVisibleDelegate");
            }
            _IsVisibleDelegate = isVisibleDelegate;
        }

        public DelegateFilteredObservableList(Func<T, Boolean> isVisibleDelegate, IEqualityComparer<T> comparer)
            : base(comparer)
        {
            if (isVisibleDelegate == null)
            {
                throw new ArgumentNullException("isVisibleDelegate");
            }
            _IsVisibleDelegate = isVisibleDelegate;
            Refresh();
        }

        /// <summary>
        /// Constructors that take items call Refresh after storing the delegate, because the base
        /// constructor only filled _AllItems and could not filter before the delegate existed.
        /// </summary>
        public DelegateFilteredObservableList(Func<T, Boolean> isVisibleDelegate, IEnumerable<T> items)
            : base(items)
        {
            if (isVisibleDelegate == null)
            {
                throw new ArgumentNullException("isVisibleDelegate");
            }
            _IsVisibleDelegate = isVisibleDelegate;
            Refresh();
        }

        public DelegateFilteredObservableList(Func<T, Boolean> isVisibleDelegate, IEnumerable<T> items, IEqualityComparer<T> comparer)
            : base(items, comparer)
        {
            if (isVisibleDelegate == null)
            {
                throw new ArgumentNullException("isVisibleDelegate");
            }
            _IsVisibleDelegate = isVisibleDelegate;
            Refresh();
        }

        public DelegateFilteredObservableList(Func<T, Boolean> isVisibleDelegate, IList<T> items)
            : base(items)
        {
            if (isVisibleDelegate == null)
            {
                throw new ArgumentNullException("isVisibleDelegate");
            }
            _IsVisibleDelegate = isVisibleDelegate;
            Refresh();
        }

        public DelegateFilteredObservableList(Func<T, Boolean> isVisibleDelegate, IList<T> items, IEqualityComparer<T> comparer)
            : base(items, comparer)
        {
            if (isVisibleDelegate == null)
            {
                throw new ArgumentNullException("isVisibleDelegate");
            }
            _IsVisibleDelegate = isVisibleDelegate;
            Refresh();
        }

        /// <summary>
        /// Starts with an empty _AllItems, so there is nothing for Refresh to show.
        /// </summary>
        public DelegateFilteredObservableList(Func<T, Boolean> isVisibleDelegate, Int32 capacity)
            : base(capacity)
        {
            if (isVisibleDelegate == null)
            {
                throw new ArgumentNullException("isVisibleDelegate");
            }
            _IsVisibleDelegate = isVisibleDelegate;
        }

        public DelegateFilteredObservableList(Func<T, Boolean> isVisibleDelegate, Int32 capacity, IEqualityComparer<T> comparer)
            : base(capacity, comparer)
        {
            if (isVisibleDelegate == null)
            {
                throw new ArgumentNullException("isVisibleDelegate");
            }
            _IsVisibleDelegate = isVisibleDelegate;
        }

        /// <summary>
        /// Calls the stored delegate on each check, so a delegate whose result depends on outside
        /// state takes effect only when Refresh runs.
        /// </summary>
        protected override bool IsVisible(T item)
        {
            return _IsVisibleDelegate(item);
        }
    }
}
