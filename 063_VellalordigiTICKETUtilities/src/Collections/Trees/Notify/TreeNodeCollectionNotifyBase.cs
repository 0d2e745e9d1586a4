/*
 * Adds INotifyCollectionChanged and INotifyPropertyChanged to a tree node collection by overriding
 * its add, insert, replace, remove and clear steps. Each override first runs the base operation
 * and then notifies. Add, insert, remove and clear call the OnCountChanged and OnIndexerChanged
 * hooks, which are empty here, before raising CollectionChanged. After the event, OnItemAdded or
 * OnItemRemoved is called so subclasses can attach or detach per-item work. Event subscriptions
 * are changed lock-free with compare-exchange loops, and raising reads the handler into a local
 * first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Collections.Trees.Notify
{
    /// <summary>
    /// Represents a generic collection of items with notifications.
    /// </summary>
    public abstract class TreeNodeCollectionNotifyBase<T> : TreeNodeCollectionBase<T>, INotifyCollectionChanged, INotifyPropertyChanged
          where T : class, ITreeNode<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing delegate for CollectionChanged; written only through compare-exchange in the
        /// accessors and read once into a local before raising.
        /// </summary>
        private NotifyCollectionChangedEventHandler _CollectionChanged;

        /// <summary>
        /// Backing delegate for PropertyChanged, handled the same way as _CollectionChanged.
        /// </summary>
        private PropertyChangedEventHandler _PropertyChanged;

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase()
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(T parent)
             : base(parent)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(int capacity)
             : base(capacity)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(T parent, int capacity)
             : base(parent, capacity)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(int capacity, IEqualityComparer<T> comparer)
             : base(capacity, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(T parent, int capacity, IEqualityComparer<T> comparer)
             : base(parent, capacity, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(IEnumerable<T> collection)
             : base(collection)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(T parent, IEnumerable<T> collection)
             : base(parent, collection)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(IEnumerable<T> collection, IEqualityComparer<T> comparer)
             : base(collection, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(T parent, IEnumerable<T> collection, IEqualityComparer<T> comparer)
             : base(parent, collection, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(IList<T> collection)
             : base(collection)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(T parent, IList<T> collection)
             : base(parent, collection)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(IList<T> collection, IEqualityComparer<T> comparer)
             : base(collection, comparer)
        {
        }

        /// <inheritdoc />
        protected TreeNodeCollectionNotifyBase(T parent, IList<T> collection, IEqualityComparer<T> comparer)
             : base(parent, collection, comparer)
        {
        }

        /// <inheritdoc />
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                // Lock-free subscribe: combine onto a snapshot and publish it only if the field
                // still holds that snapshot. If another thread changed it meanwhile,
                // CompareExchange returns the newer value and the loop retries with it, so no
                // concurrent subscription is lost.
                var handler = _CollectionChanged;
                NotifyCollectionChangedEventHandler previous;
                do
                {
                    previous = handler;
                    var combined = (NotifyCollectionChangedEventHandler)Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _CollectionChanged, combined, previous);
                }
                while (handler != previous);
            }
            remove
            {
                // Same retry loop with Delegate.Remove; removing a handler that was never added
                // leaves the list unchanged, so the exchange succeeds and the loop ends after one
                // pass.
                var handler = _CollectionChanged;
                NotifyCollectionChangedEventHandler previous;
                do
                {
                    previous = handler;
                    var removed = (NotifyCollectionChangedEventHandler)Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _CollectionChanged, removed, previous);
                }
                while (handler != previous);
            }
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                // Same compare-exchange subscribe loop as CollectionChanged, applied to
                // _PropertyChanged.
                var handler = _PropertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = handler;
                    var combined = (PropertyChangedEventHandler)Delegate.Combine(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, combined, previous);
                }
                while (handler != previous);
            }
            remove
            {
                // Same compare-exchange unsubscribe loop as CollectionChanged, applied to
                // _PropertyChanged.
                var handler = _PropertyChanged;
                PropertyChangedEventHandler previous;
                do
                {
                    previous = handler;
                    var removed = (PropertyChangedEventHandler)Delegate.Remove(previous, value);
                    handler = System.Threading.Interlocked.CompareExchange(ref _PropertyChanged, removed, previous);
                }
                while (handler != previous);
            }
        }

        /// <inheritdoc />
        protected override int AddItem(T item)
        {
            // The base add runs first so the index placed in the Add event is the position the
            // base actually returned.
            var index = base.AddItem(item);
            OnCountChanged();
            OnIndexerChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            OnItemAdded(item);
            return index;
        }

        /// <inheritdoc />
        protected override IList<T> GetInitialItems(IEnumerable<T> items)
        {
            // Initial items only get the OnItemAdded hook; no CollectionChanged event or count and
            // indexer hooks are raised for them.
            var list = base.GetInitialItems(items);
            T item;
            foreach (var t in list)
            {
                item = t;
                OnItemAdded(item);
            }
            return list;
        }

        /// <inheritdoc />
        protected override void InsertItem(int index, T item)
        {
            // Notifies with the index passed in, after the base insert has completed.
            base.InsertItem(index, item);
            OnCountChanged();
            OnIndexerChanged();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
            OnItemAdded(item);
        }

        /// <inheritdoc />
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
        {
            // Reading the handler into a local once means a concurrent unsubscribe between the
            // null check and the call cannot lead to invoking null.
            var eh = _CollectionChanged;
            if (eh != null)
            {
                eh(this, eventArgs);
            }
        }

        /// <inheritdoc />
        protected virtual void OnCountChanged()
        {
        }

        /// <inheritdoc />
        protected virtual void OnIndexerChanged()
        {
        }

        /// <inheritdoc />
        protected virtual void OnItemAdded(T item)
        {
        }

        /// <inheritdoc />
        protected virtual void OnItemRemoved(T item)
        {
        }

        /// <inheritdoc />
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Same snapshot-then-invoke pattern as OnCollectionChanged.
            var eh = _PropertyChanged;
            if (eh != null)
            {
                eh(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <inheritdoc />
        protected override T RemoveItemAt(int index)
        {
            // The base removal returns the removed node; Clear is then called on each node it
            // enumerates, before any notification.
            var result = base.RemoveItemAt(index);
            foreach (var c in result)
            {
                c.Clear();
            }
            OnCountChanged();
            OnIndexerChanged();
            // The Remove event carries the removed node and the index it was removed from;
            // OnItemRemoved runs after handlers have seen the event.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, result, index));
            OnItemRemoved(result);
            return result;
        }

        /// <inheritdoc />
        protected override T SetItem(int index, T item)
        {
            // A replace reports both the new and old item at the same index. No count or indexer
            // hook is called, and the old item gets OnItemRemoved before the new one gets
            // OnItemAdded.
            var oldItem = base.SetItem(index, item);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, oldItem, index));
            OnItemRemoved(oldItem);
            OnItemAdded(item);
            return oldItem;
        }

        /// <inheritdoc />
        protected override bool TryClearItems(out IEnumerable<T> result)
        {
            // Notifications follow only when the base reports success; a false result is returned
            // with no event and no hooks.
            var ret = base.TryClearItems(out result);
            if (ret)
            {
                OnCountChanged();
                OnIndexerChanged();
                // A clear is reported as one Reset event rather than one Remove per item. After
                // it, each removed item has Clear called and is passed to OnItemRemoved.
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                foreach (var c in result)
                {
                    c.Clear();
                    OnItemRemoved(c);
                }
            }
            return ret;
        }

        /// <inheritdoc />
        protected override bool TryRemoveItem(T item, out int index)
        {
            // On failure nothing is raised and index is whatever the base set.
            var ret = base.TryRemoveItem(item, out index);
            if (ret)
            {
                // As in RemoveItemAt, Clear is called on each node the removed item enumerates
                // before the Remove event is raised.
                foreach (var c in item)
                {
                    c.Clear();
                }
                OnCountChanged();
                OnIndexerChanged();
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
                OnItemRemoved(item);
            }
            return ret;
        }
    }
}
