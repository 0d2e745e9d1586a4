/*
 * Raises SelectedItemChanged, with non-generic event arguments or, in the generic form, arguments
 * typed to T.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Events
{
  public interface INotifySelectedItemChanged
  {
    event EventHandler<ValueChangedEventArgs> SelectedItemChanged;
  }

  public interface INotifySelectedItemChanged<T>
  {
    event EventHandler<ValueChangedEventArgs<T>> SelectedItemChanged;
  }
}
