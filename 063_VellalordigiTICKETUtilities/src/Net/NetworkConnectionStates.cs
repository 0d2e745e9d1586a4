using System;

namespace Vellalor.digiTICKET.Utilities
{
  /// <summary>
  /// Flags: states combine by bit, e.g. Network|Internet is 3; None is 0 so it cannot be tested
  /// with HasFlag.
  /// </summary>
  [Flags]
  public enum NetworkConnectionStates
  {
    None = 0,

    Network = 1,
    Internet = 2,
    CustomerServer = 4,
    Forced = 8,
    Refreshing = 16,

    // What the status views show, each entry tested as (state & entry) == entry.
    Disconnected = None,
    Limited = Network,
    Unknown = Network,
    ServerError = Network | Internet,
    LimitedConnection = Network | Internet,
    Good = Network | Internet | CustomerServer,
    Connected = Network | Internet | CustomerServer,
  }
}
