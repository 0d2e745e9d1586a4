/*
 * Reports the current NetworkConnectionStates flags, raises ConnectionStateChanged with the new
 * value, and offers Refresh.
 */
using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Net
{
  public interface INetworkMonitor
  {
    event EventHandler<ValueChangedEventArgs<NetworkConnectionStates>> ConnectionStateChanged;

    NetworkConnectionStates ConnectionState { get; }

    void Refresh();
  }
}
