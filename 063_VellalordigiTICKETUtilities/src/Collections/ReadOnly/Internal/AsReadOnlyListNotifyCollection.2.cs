/*
 * Wraps an IList<T> as a read-only list view whose reads and enumeration go straight to the
 * wrapped list, so later changes to that list show through. The constructor checks once whether
 * the list raises CollectionChanged. Subscriptions are then added to or removed from the source
 * list's event directly, so handlers receive the source list, not this wrapper, as sender.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Utilities.Collections.ReadOnly.Internal
{
    internal class AsReadOnlyListNotifyCollection<T> : IReadOnlyList<T>, INotifyCollectionChanged
    {
        INotifyCollectionChanged _Notify;
        IList<T> _Items;

        public AsReadOnlyListNotifyCollection(IList<T> items)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            _Items = items;
            // Null when the list does not implement INotifyCollectionChanged; the event accessors
            // below then ignore subscriptions, so handlers never fire.
            _Notify = items as INotifyCollectionChanged;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        public IEnumerator<T> GetEnumerator()
        {
            return _Items.GetEnumerator();
        }

        public int Count { get { return _Items.Count; } }
        public T this[int index] { get { return _Items[index]; } }
        public int IndexOf(T item)
        {
            return _Items.IndexOf(item);
        }
        public bool Contains(T item)
        {
            return _Items.Contains(item);
        }
        public void CopyTo(T[] array, int arrayIndex)
        {
            _Items.CopyTo(array, arrayIndex);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            // Handlers live on the source list's event, so this wrapper keeps no subscriber list
            // of its own.
            add { if (_Notify != null) _Notify.CollectionChanged += value; }
            remove { if (_Notify != null) _Notify.CollectionChanged -= value; }
        }
    }
}
