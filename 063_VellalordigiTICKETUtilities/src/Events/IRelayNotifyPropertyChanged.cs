/*
 * Relays property change notifications through the inherited Relay event and RelayPropertyChanged,
 * both with one argument type.
 */
using System;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Events
{
  public interface IRelayNotifyPropertyChanged : IRelayEventArgs<PropertyChangedEventArgs>
  {
    event EventHandler<RelayedEventArgs<PropertyChangedEventArgs>> RelayPropertyChanged;
  }
}
