/*
 * Sixteen-bit flag set of printer error conditions, one bit each, so a single status word can
 * report several errors at once.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    /// <summary> Represents the error information. </summary>
    [Flags]
    enum ErrorInformation: ushort
    {
        /// <summary>
        /// Zero means no bit is set; for example, 0x1001 reads as NoMedia plus CoverOpen.
        /// </summary>
        None = 0x0000,

        NoMedia = 0x0001,

        EndOfMedia = 0x0002,

        CutterJam = 0x0004,

        Reserved = 0x0008,

        PrinterInUse = 0x0010,

        PrinterTurnedOff = 0x0020,

        HighVoltageAdapter = 0x0040,

        FanMotorError = 0x0080,

        ReplaceMedia = 0x0100,

        ExpansionBufferFull = 0x0200,

        CommunicationsError = 0x0400,

        BufferFull = 0x0800,

        CoverOpen = 0x1000,

        Cancel = 0x2000,

        MediaFeed = 0x4000,

        SystemError = 0x8000
    }
}
