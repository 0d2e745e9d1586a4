/*
 * Flag scanner kinds; None is 0 and Polling | Listening is 3.
 */
using System;

namespace Vellalor.digiTICKET.Modules.Scanning
{
    [Flags]
    public enum ScannerTypes
    {
        None = 0,
        Polling = 1 << 0,
        Listening = 1 << 1,
    }
}
