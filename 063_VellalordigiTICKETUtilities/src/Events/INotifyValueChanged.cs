/*
 * Raises ValueChanged with the non-generic ValueChangedEventArgs.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Events
{
  public interface INotifyValueChanged
  {
    event EventHandler<ValueChangedEventArgs> ValueChanged;
  }
}
