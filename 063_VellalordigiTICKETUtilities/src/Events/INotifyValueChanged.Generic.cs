/*
 * Raises ValueChanged with event arguments typed to the value type T.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Events
{
  public interface INotifyValueChanged<T>
  {
    event EventHandler<ValueChangedEventArgs<T>> ValueChanged;
  }
}
