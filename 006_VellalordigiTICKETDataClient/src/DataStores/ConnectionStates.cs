/*
 * Flag set of connection states; Closed is zero and has no bit of its own.
 */
using System;

namespace Vellalor.digiTICKET.Data.Client.DataStores {
    [Flags]
    public enum ConnectionStates {
        Closed = 0,
        Open = 1,
        Connecting = 2,
        Executing = 4,
        Fetching = 8,
        Broken = 16
    }
}
