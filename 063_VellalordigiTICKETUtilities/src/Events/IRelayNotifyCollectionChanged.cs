/*
 * Relays collection change notifications through both the inherited Relay event and
 * RelayCollectionChanged, which share one argument type.
 */
using System;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Utilities.Events
{
  public interface IRelayNotifyCollectionChanged : IRelayEventArgs<NotifyCollectionChangedEventArgs>
  {
    event EventHandler<RelayedEventArgs<NotifyCollectionChangedEventArgs>> RelayCollectionChanged;
  }
}
