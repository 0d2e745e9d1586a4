using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Scanning
{
    /// <summary>
    /// Provides an enumeration of the processing options for formatting track data.
    /// </summary>
    [Flags]
    public enum FormatTracksOptions
    {
        /// <summary>
        /// Trims the excess bytes from the ASCII track data from the ASCII track separator.
        /// </summary>
        TrimEnd = 1 << 0,

        /// <summary>
        /// Inserts a sentinel after the track separator.
        /// </summary>
        InsertSentinel = 1 << 1,

        RemoveSsSfCharacterValidation = 1 << 2,

        RemovedEndSentinelValidation = 1 << 3,
    }
}
