/*
 * EnumerableBase<T> keeps the items given at construction in _RawItems and turns them into the
 * IList<T> _Items only on first access, through EnsureInitialzed. EnsureInitialzed calls the
 * overridable GetInitialItems once under the private lock and then clears _RawItems. The protected
 * helpers reach EnsureInitialzed before touching _Items, and the mutating helpers do their work
 * under the same lock. Searches compare items with the supplied comparer, which defaults to
 * EqualityComparer<T>.Default. Subclasses such as CollectionBase<T> build their public API from
 * these helpers.
 */
using System.Linq;

namespace System.Collections.Generic
{

  public class EnumerableBase<T> : IEnumerable<T>
  {


    #region Public Properties
    protected IEqualityComparer<T> EqualityComparer { get; private set; }

    #endregion


    #region Public Constructors
    /// <summary>
    /// With no items given, storage starts as an empty List&lt;T&gt;.
    /// </summary>
    protected EnumerableBase()
      : this((IList<T>)new List<T>(), EqualityComparer<T>.Default)
    {
    }

    protected EnumerableBase(IEqualityComparer<T> comparer)
      : this((IList<T>)new List<T>(), comparer)
    {
    }

    protected EnumerableBase(IEnumerable<T> items)
      : this(items, EqualityComparer<T>.Default)
    {
    }

    private object _SyncRoot = new object();
    /// <summary>
    /// The sequence is only stored here, not enumerated; a non-list source is read by
    /// GetInitialItems on first access, so changes made to it before then are included.
    /// </summary>
    protected EnumerableBase(IEnumerable<T> items, IEqualityComparer<T> comparer)
    {
      if (items == null)
      {
        throw new ArgumentNullException("items");
      }

      if (comparer == null)
      {
        throw new ArgumentNullException("comparer");
      }

      this._RawItems = items;
      this.EqualityComparer = comparer;
    }


    protected EnumerableBase(IList<T> items)
      : this(items, EqualityComparer<T>.Default)
    {
    }

    /// <summary>
    /// With the default GetInitialItems, a list passed here is used as is, so this object and the
    /// caller share one list and see each other's changes.
    /// </summary>
    protected EnumerableBase(IList<T> items, IEqualityComparer<T> comparer)
    {
      if (items == null)
      {
        throw new ArgumentNullException("items");
      }

      if (comparer == null)
      {
        throw new ArgumentNullException("comparer");
      }

      _RawItems = items;
      this.EqualityComparer = comparer;
    }

    protected EnumerableBase(int capacity)
      : this(capacity, EqualityComparer<T>.Default)
    {
    }

    /// <summary>
    /// Capacity zero is allowed; the comparer is checked first, so a null comparer is reported even
    /// when capacity is also negative.
    /// </summary>
    protected EnumerableBase(int capacity, IEqualityComparer<T> comparer)
    {
      if (comparer == null)
      {
        throw new ArgumentNullException("comparer");
      }
      if (capacity < 0)
      {
        throw new ArgumentOutOfRangeException("capacity");
      }

      _RawItems = new List<T>(capacity);
      this.EqualityComparer = comparer;
    }

    #endregion

    #region IEnumerable<T> Members


    #endregion

    #region IEnumerable Members


    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion

    #region Fields

    /// <summary>
    /// _Items stays null until EnsureInitialzed runs, while _RawItems stays non-null until then;
    /// exactly one of them is set once construction succeeds.
    /// </summary>
    IList<T> _Items;
    IEnumerable<T> _RawItems;

    #endregion


    #region Public Properties

    protected virtual int ItemCount
    {
      get
      {
        this.EnsureInitialzed();
        return _Items.Count;
      }
    }

    protected virtual bool ItemsAreIsReadOnly
    {
      get
      {
        this.EnsureInitialzed();
        return _Items.IsReadOnly;
      }
    }


    #endregion

    #region Public Methods

    public virtual IEnumerator<T> GetEnumerator()
    {
      this.EnsureInitialzed();
      return _Items.GetEnumerator();
    }

    #endregion


    #region Protected Methods


    /// <summary>
    /// Returns the index the new item takes, which is the count before adding; with 3 items the
    /// call returns 3 and the item lands at index 3.
    /// </summary>
    protected virtual int AddItem(T item)
    {
      this.EnsureInitialzed();
      int retVal;
      lock (_SyncRoot)
      {
        retVal = this.ItemCount;
        _Items.Add(item);
      }

      return retVal;
    }

    protected bool ContainsItem(T item)
    {
      return this.IndexOfItem(item) > -1;
    }

    protected virtual void CopyItemsTo(T[] array, int arrayIndex)
    {
      this.EnsureInitialzed();
      _Items.CopyTo(array, arrayIndex);
    }


    /// <summary>
    /// Double-checked locking: the outer test skips the lock once initialized, and the inner test
    /// stops a thread that waited on the lock from running GetInitialItems a second time.
    /// </summary>
    private void EnsureInitialzed()
    {
      if (_RawItems != null)
      {
        lock (_SyncRoot)
        {
          if (_RawItems != null)
          {
            this._Items = this.GetInitialItems(this._RawItems);
            // Clearing _RawItems after _Items is assigned is what marks initialization as done.
            this._RawItems = null;
          }
        }
      }
    }

    /// <summary>
    /// A source that is already an IList&lt;T&gt; is returned as the same instance; any other
    /// sequence is snapshotted into a new List&lt;T&gt;.
    /// </summary>
    protected virtual IList<T> GetInitialItems(IEnumerable<T> items)
    {
      return items as IList<T> ?? items.ToList();
    }


    protected virtual T GetItem(int index)
    {
      this.EnsureInitialzed();
      return _Items[index];
    }

    /// <summary>
    /// Linear scan that returns the first index the comparer matches, or -1 when nothing matches or
    /// the list is empty; it reads through the virtual GetItem, so overrides of GetItem change what
    /// is found.
    /// </summary>
    protected virtual int IndexOfItem(T item)
    {
      this.EnsureInitialzed();
      var retVal = -1;
      var count = this.ItemCount;

      for (var i = 0; i < count; i++)
      {
        if (this.EqualityComparer.Equals(this.GetItem(i), item))
        {
          retVal = i;
          break;
        }
      }

      return retVal;
    }

    protected virtual void InsertItem(int index, T item)
    {
      this.EnsureInitialzed();
      lock (_SyncRoot)
      {
        _Items.Insert(index, item);
      }
    }

    /// <summary>
    /// Returns the removed item; an out-of-range index throws from the list before anything is
    /// removed.
    /// </summary>
    protected virtual T RemoveItemAt(int index)
    {
      this.EnsureInitialzed();
      T retVal;

      lock (_SyncRoot)
      {
        retVal = this.GetItem(index);
        _Items.RemoveAt(index);
      }

      return retVal;
    }

    /// <summary>
    /// Returns the value previously stored at index.
    /// </summary>
    protected virtual T SetItem(int index, T item)
    {
      this.EnsureInitialzed();
      T retVal;

      lock (_SyncRoot)
      {
        retVal = this.GetItem(index);
        _Items[index] = item;
      }
      return retVal;
    }

    /// <summary>
    /// On success, result is an array snapshot of the removed items; on an empty list nothing is
    /// cleared, result stays null and the method returns false.
    /// </summary>
    protected virtual bool TryClearItems(out IEnumerable<T> result)
    {
      this.EnsureInitialzed();
      result = null;
      int count;

      lock (_SyncRoot)
      {
        count = this.ItemCount;

        if (count > 0)
        {
          result = this._Items.ToArray();
          _Items.Clear();
        }
      }

      return count > 0;
    }

    /// <summary>
    /// Search and removal happen under one lock so the index found is still the one removed; index
    /// is -1 when the item is absent.
    /// </summary>
    protected virtual bool TryRemoveItem(T item, out int index)
    {
      this.EnsureInitialzed();
      lock (_SyncRoot)
      {
        index = IndexOfItem(item);
        if (index > -1)
        {
          _Items.RemoveAt(index);
        }
      }

      return index > -1;
    }

    #endregion
  }
}
