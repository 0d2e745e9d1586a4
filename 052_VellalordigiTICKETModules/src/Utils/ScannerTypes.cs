using System;

namespace Vellalor.digiTICKET.Modules.Utils
{
    /// <summary>
    /// The types of available scanners.
    /// </summary>
    //Disable stylecop warnings in this file
    #pragma warning disable
    [Flags]
    public enum ScannerTypes
    {
        /// <summary>
        /// Both kinds together are Polling | Listening, which is 3, for Start and Stop.
        /// </summary>
        Polling = 1,
        Listening = 2
    }
    //Final disabled of stylecop warnings in this file
    #pragma warning restore
}
