/*
 * Read-only list wrapper that implements INotifyCollectionChanged by attaching handlers directly
 * to the wrapped list's own CollectionChanged event. If the wrapped list does not implement the
 * interface, adding or removing handlers does nothing and no change events arrive.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Utilities.Collections.ReadOnly.Internal
{
  internal class AsReadOnlyListNotifyCollection<T> : AsReadOnlyList<T>, INotifyCollectionChanged
  {
    private readonly INotifyCollectionChanged _Notify;

    public AsReadOnlyListNotifyCollection(IList<T> items) :
      base(items)
    {
      _Notify = items as INotifyCollectionChanged;
    }

    public event NotifyCollectionChangedEventHandler CollectionChanged
    {
      add
      {
        if (_Notify != null)
        {
          _Notify.CollectionChanged += value;
        }
      }
      remove
      {
        if (_Notify != null)
        {
          _Notify.CollectionChanged -= value;
        }
      }
    }
  }
}
