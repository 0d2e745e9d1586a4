/*
 * Connection state flags that can combine, such as Open plus Executing giving 5.
 */
namespace Vellalor.digiTICKET.Data.Client.DataStores
{
    using System;

    [Flags]
    public enum ConnectionStates
    {
        Closed = 0,
        Open = 1,
        Connecting = 2,
        Executing = 4,
        Fetching = 8,
        Broken = 16
    }
}
