/*
 * Exposes the item list of a hosted component as an IList that raises collection-change
 * notifications. Each member reads Component and, when it is set, asks the subclass's GetItems for
 * the list and forwards the call. With no component, the read-only members fall back to empty
 * answers: zero count, false flags, an empty enumerator and a private lock object. In that case
 * the indexer throws ArgumentOutOfRangeException, and the searching and mutating members throw
 * InvalidOperationException. Each change made through this adapter raises CollectionChanged only
 * after the underlying list has been changed.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  internal abstract class ItemsAdapterBase<TComponent>
    : Behaviors.ProxyBehavior<TComponent>,
    IItemsAdapter
    where TComponent : IComponent
  {
    /// <summary>
    /// Returned by SyncRoot while no component is hosted, so callers still get an object they can
    /// lock on.
    /// </summary>
    private object _SyncRoot = new object();

    #region Methods

    /// <summary>
    /// Gets the items list for the specified <paramref name="component"/>.
    /// </summary>
    /// <param name="component">The component to get the items from.</param>
    /// <returns>The items list.</returns>
    protected abstract IList GetItems(TComponent component);

    #endregion Methods

    #region ICollection Implementation

    public int Count
    {
      get
      {
        return !Equals(Component, default(TComponent))
          ? GetItems(Component).Count
          : 0;
      }
    }

    public bool IsSynchronized
    {
      get
      {
        return !Equals(Component, default(TComponent)) && GetItems(Component).IsSynchronized;
      }
    }

    public object SyncRoot
    {
      get
      {
        // When a component is hosted, the list's own SyncRoot is returned, so locking through the
        // adapter and locking the list use the same object.
        return !Equals(Component, default(TComponent)) ? GetItems(Component).SyncRoot : _SyncRoot;
      }
    }

    public void CopyTo(Array array, int index)
    {
      if (!Equals(Component, default(TComponent)))
      {
        GetItems(Component).CopyTo(array, index);
      }
    }

    public IEnumerator GetEnumerator()
    {
      return !Equals(Component, default(TComponent)) ? GetItems(Component).GetEnumerator() : Enumerator.Empty;
    }

    #endregion ICollection Implementation

    #region INotifyCollectionChanged Implementation

    public event NotifyCollectionChangedEventHandler CollectionChanged;

    #endregion INotifyCollectionChanged Implementation

    #region IList Implementation

    public Boolean IsFixedSize
    {
      get
      {
        return !Equals(Component, default(TComponent)) && GetItems(Component).IsFixedSize;
      }
    }

    public Boolean IsReadOnly
    {
      get
      {
        return !Equals(Component, default(TComponent)) && GetItems(Component).IsReadOnly;
      }
    }

    public Object this[int index]
    {
      get
      {
        if (Equals(Component, default(TComponent)))
        {
          throw new ArgumentOutOfRangeException("index");
        }
        return GetItems(Component)[index];
      }
      set
      {
        if (Equals(Component, default(TComponent)))
        {
          throw new ArgumentOutOfRangeException("index");
        }
        var collection = GetItems(Component);
        // The old item is read before it is overwritten so the Replace event can report it. For
        // example, changing index 2 from "a" to "b" reports new "b", old "a", at index 2.
        var oldItem = collection[index];
        collection[index] = value;
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldItem, index));
      }
    }

    public Int32 Add(Object value)
    {
      if (Equals(Component, default(TComponent)))
      {
        throw new InvalidOperationException("Adapter is not hosted");
      }
      var collection = GetItems(Component);
      // Per the IList contract, Add returns the position of the new item, and that position is
      // also used as the event index.
      var count = collection.Add(value);
      OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value, count));
      return count;
    }

    public void Clear()
    {
      if (Equals(Component, default(TComponent)))
      {
        throw new InvalidOperationException("Adapter is not hosted");
      }
      var collection = GetItems(Component);
      if (collection.Count > 0)
      {
        // The items are copied before Clear, since they cannot be read afterwards. They are then
        // reported as one Remove event starting at index 0. Clearing an empty list raises no
        // event.
        var removedItems = new ArrayList(collection);
        collection.Clear();
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItems, 0));
      }
    }

    public Boolean Contains(Object value)
    {
      if (Equals(Component, default(TComponent)))
      {
        throw new InvalidOperationException("Adapter is not hosted");
      }
      var collection = GetItems(Component);
      return collection.Contains(value);
    }

    public Int32 IndexOf(Object value)
    {
      if (Equals(Component, default(TComponent)))
      {
        throw new InvalidOperationException("Adapter is not hosted");
      }
      var collection = GetItems(Component);
      return collection.IndexOf(value);
    }

    public void Insert(Int32 index, Object value)
    {
      if (Equals(Component, default(TComponent)))
      {
        throw new InvalidOperationException("Adapter is not hosted");
      }
      var collection = GetItems(Component);
      collection.Insert(index, value);
      OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value, index));
    }

    public void Remove(Object value)
    {
      if (Equals(Component, default(TComponent)))
      {
        throw new InvalidOperationException("Adapter is not hosted");
      }
      var collection = GetItems(Component);
      // The index has to be found before removal so it can go into the event. When the value is
      // absent, IndexOf returns -1, so nothing is removed and no event is raised.
      var index = collection.IndexOf(value);
      if (index > -1)
      {
        collection.Remove(value);
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, value, index));
      }
    }

    public void RemoveAt(Int32 index)
    {
      if (Equals(Component, default(TComponent)))
      {
        throw new InvalidOperationException("Adapter is not hosted");
      }
      var collection = GetItems(Component);
      // The item is read first so the Remove event can carry it. An invalid index throws here,
      // before the list or any listener is touched.
      var value = collection[index];
      collection.RemoveAt(index);
      OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, value, index));
    }

    #endregion IList Implementation

    #region Methods

    protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
      // The handler is copied to a local first, so a handler that unsubscribes between the null
      // check and the call cannot cause a null invocation.
      var collectionChanged = CollectionChanged;
      if (collectionChanged != null)
      {
        collectionChanged(this, e);
      }
    }

    #endregion Methods
  }
}
