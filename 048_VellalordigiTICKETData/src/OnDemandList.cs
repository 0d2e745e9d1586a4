/*
 * Presents an IList whose underlying list comes from a supplied delegate through an OnDemand
 * wrapper instead of being passed in directly. Every member forwards to that list. Counts,
 * indexing, mutation and enumeration therefore behave exactly as the delegate's list does,
 * including its exceptions when it is read-only or fixed-size.
 */
using System;
using System.Collections;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Data
{
  internal class OnDemandList : IList
  {
    private OnDemand<IList> _InternalList;
    private IList InternalList
    {
      get { return _InternalList.Value; }
    }

    public OnDemandList(Func<IList> getListDelegate)
    {
      // The delegate is handed to OnDemand rather than called here, and every member reads the
      // list through its Value.
      _InternalList = new OnDemand<IList>(getListDelegate);
    }

    #region IEnumerable Members

    public IEnumerator GetEnumerator()
    {
      // The inner list's own enumerator is returned, so changing the list during enumeration
      // follows that list's rules.
      return InternalList.GetEnumerator();
    }

    #endregion

    #region ICollection Members

    public void CopyTo(Array array, int index)
    {
      InternalList.CopyTo(array, index);
    }

    public int Count
    {
      get { return InternalList.Count; }
    }

    public bool IsSynchronized
    {
      get { return InternalList.IsSynchronized; }
    }

    public object SyncRoot
    {
      get { return InternalList.SyncRoot; }
    }

    #endregion

    #region IList Members

    public int Add(object value)
    {
      return InternalList.Add(value);
    }

    public bool Contains(object value)
    {
      return InternalList.Contains(value);
    }

    public void Clear()
    {
      InternalList.Clear();
    }

    public int IndexOf(object value)
    {
      return InternalList.IndexOf(value);
    }

    public void Insert(int index, object value)
    {
      InternalList.Insert(index, value);
    }

    public void Remove(object value)
    {
      InternalList.Remove(value);
    }

    public void RemoveAt(int index)
    {
      InternalList.RemoveAt(index);
    }

    public bool IsFixedSize
    {
      get { return InternalList.IsFixedSize; }
    }

    public bool IsReadOnly
    {
      get { return InternalList.IsReadOnly; }
    }

    public object this[int index]
    {
      get { return InternalList[index]; }
      // Assignment writes straight into the inner list, and an index out of range fails there.
      set { InternalList[index] = value; }
    }

    #endregion
  }
}
