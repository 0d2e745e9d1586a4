/*
 * Raises ValueChanged with ValueChangedFromEventArgs, non-generic or, in the second interface,
 * typed to T.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Events
{
  public interface INotifyValueChangedFrom
  {
    event EventHandler<ValueChangedFromEventArgs> ValueChanged;
  }

  public interface INotifyValueChangedFrom<T>
  {
    event EventHandler<ValueChangedFromEventArgs<T>> ValueChanged;
  }
}
