/*
 * Flag states for scanners; PollingExists | IsPolling combines to 5.
 */
using System;

namespace Vellalor.digiTICKET.Modules.Scanning
{
    [Flags]
    public enum ScannerStates
    {
        PollingExists = 1 << 0,
        ListeningExists = 1 << 1,
        IsPolling = 1 << 2,
        IsListening = 1 << 3,
    }
}
