/*
 * Relays events whose arguments derive from EventArgs, wrapped in RelayedEventArgs<T>.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Events
{
  public interface IRelayEventArgs<T> where T : EventArgs
  {
    event EventHandler<RelayedEventArgs<T>> Relay;
  }
}
