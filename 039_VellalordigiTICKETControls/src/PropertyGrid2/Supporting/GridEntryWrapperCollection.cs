using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Controls.PropertyGrid2.Supporting
{

  /// <summary>
  /// Holds the child GridEntryWrapper list of an owner wrapper in insertion order. Entries can be
  /// read by position or by label, enumerated, appended to, or cleared. Disposal only empties the
  /// list, and only when an owner was supplied and Dispose is called explicitly; the entries
  /// themselves are never disposed here.
  /// </summary>
  internal class GridEntryWrapperCollection : IEnumerable<GridEntryWrapper>, IDisposable
  {

    private List<GridEntryWrapper> _Entries;
    private GridEntryWrapper _Owner;

    public int Count { get { return _Entries.Count; } }

    public GridEntryWrapper this[int index]
    {
      get { return _Entries[index]; }
    }

    public GridEntryWrapper this[string label]
    {
      // Uses object.Equals, so a null label matches the first entry whose Label is null. Returns
      // null when no entry matches.
      get { return _Entries.FirstOrDefault(x => object.Equals(x.Label, label)); }
    }

    #region Constructors

    private GridEntryWrapperCollection()
    {
      _Entries = new List<GridEntryWrapper>();
    }

    private GridEntryWrapperCollection(IEnumerable<GridEntryWrapper> items)
      : this()
    {
      // List.AddRange throws ArgumentNullException on null, so the public constructor also rejects
      // a null sequence.
      _Entries.AddRange(items);
    }

    public GridEntryWrapperCollection(GridEntryWrapper owner, IEnumerable<GridEntryWrapper> items)
      : this(items)
    {
      // The owner is set after the entries are copied. In this class it is read only by
      // Dispose(bool).
      _Owner = owner;
    }

    #endregion Constructors

    #region IDispose - Methods

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion IDispose - Methods

    #region IEnumerable - Methods

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    { return GetEnumerator(); }

    public IEnumerator<GridEntryWrapper> GetEnumerator()
    { return _Entries.GetEnumerator(); }

    #endregion IEnumerable - Methods

    #region Methods

    public void AddRange(IEnumerable<GridEntryWrapper> items)
    {
      if (items == null) { throw new ArgumentNullException("items"); }

      _Entries.AddRange(items);
    }

    public void Clear()
    {
      _Entries.Clear();
    }

    #endregion Methods

    #region Support - Methods

    internal GridEntryWrapper GetEntry(int index)
    {
      return _Entries[index];
    }

    /// <summary>
    /// Returns the child's position, or -1 when it is not in the list.
    /// </summary>
    internal int GetEntry(GridEntryWrapper child)
    {
      return _Entries.IndexOf(child);
    }

    #endregion Support - Methods

    #region IDispose - Methods

    ~GridEntryWrapperCollection()
    {
      Dispose(false);
    }

    protected virtual void Dispose(bool disposing)
    {
      // The finalizer passes false, so it never clears the list. Only an explicit Dispose with a
      // non-null owner empties it.
      if (disposing && _Owner != null && _Entries != null)
      {
        Clear();
      }
    }

    #endregion IDispose - Methods

  }
}
