using System;

namespace Vellalor.digiTICKET.Modules.Utils
{
    /// <summary>
    /// The state of the manager.
    /// </summary>
    //Disable stylecop warnings in this file
    #pragma warning disable
    [Flags]
    public enum ScannerManagerState
    {
        /// <summary>
        /// Bits combine, e.g. a polling scanner that is active gives PollingExists | IsPolling,
        /// which is 5.
        /// </summary>
        PollingExists = 1,
        ListeningExists = 2,
        IsPolling = 4,
        IsListening = 8
    }
    //Final disabled of stylecop warnings in this file
    #pragma warning restore
}
