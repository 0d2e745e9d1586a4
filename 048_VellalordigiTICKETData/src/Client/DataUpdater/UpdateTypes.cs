/*
 * Bit flags that pick update categories; All (15) is Config, Lookups, Misc and Module combined.
 */
using System;

namespace Vellalor.digiTICKET.Data.Client.DataUpdater
{
    [Flags]
    public enum UpdateTypes
    {
        None    = 0,
        Config  = 1,
        Lookups = 2,
        Misc    = 4,
        Module  = 8,
        All     = 15,
    }
}
