using System;

namespace Vellalor.digiTICKET.Data.Client.dtdClient.Connections
{
    /// <summary>
    /// Flags values are powers of two so states can combine, for example Open | Fetching = 9;
    /// Closed is zero and cannot be tested with HasFlag.
    /// </summary>
    [Flags]
    public enum ConnectionState
    {
        Closed = 0,    /// The connection is closed.
        Open = 1,      /// The connection is open.
        Connecting = 2,/// The connection object is connecting to the data source.
        Executing = 4, /// The connection object is executing a command.
        Fetching = 8,  /// The connection object is retrieving data.
        Broken = 16,   /// The connection to the data source is broken.
    }
}
