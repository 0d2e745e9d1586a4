/*
 * Raises SelectedItemsChanged with the selection as an IList, or as IList<T> in the generic form.
 * The two interfaces are unrelated, so a class declares each one it supports.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Events
{
  public interface INotifySelectedItemsChanged
  {
    event EventHandler<ValueChangedEventArgs<IList>> SelectedItemsChanged;
  }

  public interface INotifySelectedItemsChanged<T>
  {
    event EventHandler<ValueChangedEventArgs<IList<T>>> SelectedItemsChanged;
  }
}
