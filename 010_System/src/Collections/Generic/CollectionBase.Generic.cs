/*
 * CollectionBase<T> exposes ICollection<T> and the non-generic ICollection over the lazily built
 * list and the protected helpers inherited from EnumerableBase<T>. Most public members forward to
 * one helper: Add goes to AddItem, Remove to TryRemoveItem, Clear to TryClearItems and Contains to
 * ContainsItem. Every constructor passes its arguments unchanged to the matching base constructor,
 * so the null and negative-capacity checks happen there.
 */
namespace System.Collections.Generic
{
  #region Using Directives


  #endregion


  public abstract class CollectionBase<T> : EnumerableBase<T>, ICollection<T>, ICollection
  {

    /// <summary>
    /// The index reported by TryRemoveItem is discarded; only the first item that the comparer
    /// finds equal is removed.
    /// </summary>
    public bool Remove(T item)
    {
      int index;
      return TryRemoveItem(item, out index);
    }
    #region Constructors

    protected CollectionBase()
    {
    }

    #endregion

    #region Private Fields

    #endregion

    #region Protected Methods

    #endregion

    #region Public Properties

    object ICollection.SyncRoot
    {
      get
      {
        return this.SyncRoot;
      }
    }

    /// <summary>
    /// This lock object is the one handed out through SyncRoot; it is a separate field from the
    /// private lock that EnumerableBase&lt;T&gt; takes internally.
    /// </summary>
    private object _SyncRoot = new object();

    protected object SyncRoot
    {
      get
      {
        return this._SyncRoot;
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Copies in enumeration order starting at index, boxing each item; SetValue throws if the
    /// array is too short or its element type cannot hold T.
    /// </summary>
    void ICollection.CopyTo(Array array, int index)
    {
      foreach (var item in this)
      {
        object temp = item;
        array.SetValue(temp, index++);
      }
    }

    bool ICollection.IsSynchronized
    {
      get
      {
        return this.ItemsAreIsReadOnly;
      }
    }
    #endregion

    #region Constructors

    protected CollectionBase(IEqualityComparer<T> comparer)
      : base(comparer)
    {
    }

    protected CollectionBase(IEnumerable<T> collection)
      : base(collection)
    {
    }

    protected CollectionBase(IEnumerable<T> collection, IEqualityComparer<T> comparer)
      : base(collection, comparer)
    {
    }

    protected CollectionBase(IList<T> collection)
      : base(collection)
    {
    }

    protected CollectionBase(IList<T> collection, IEqualityComparer<T> comparer)
      : base(collection, comparer)
    {
    }

    protected CollectionBase(int capacity)
      : base(capacity)
    {
    }

    protected CollectionBase(int capacity, IEqualityComparer<T> comparer)
      : base(capacity, comparer)
    {
    }

    #endregion

    #region ICollection<T> Members

    public void Add(T item)
    {
      this.AddItem(item);
    }

    /// <summary>
    /// The removed items and the success flag are both ignored, so clearing an empty collection
    /// does nothing.
    /// </summary>
    public void Clear()
    {
      IEnumerable<T> cleared;
      this.TryClearItems(out cleared);
    }

    public bool Contains(T item)
    {
      return this.ContainsItem(item);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
      this.CopyItemsTo(array, arrayIndex);
    }

    /// <summary>
    /// Reading Count forces the base class to build its item list on first use.
    /// </summary>
    public int Count
    {
      get { return this.ItemCount; }
    }

    /// <summary>
    /// Virtual so a subclass can report read-only independently of the backing list, whose
    /// IsReadOnly is returned by default.
    /// </summary>
    public virtual bool IsReadOnly
    {
      get { return this.ItemsAreIsReadOnly; }
    }

    #endregion

  }
}
