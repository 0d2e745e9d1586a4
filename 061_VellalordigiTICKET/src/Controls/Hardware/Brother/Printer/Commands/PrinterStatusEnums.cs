/*
 * Byte- and ushort-backed enumerations that name fields of a printer status: the manufacturer,
 * series, model and country codes, then battery level, status type, phase, notification number,
 * error flags and media type. Several of the identifying members hold ASCII character codes, given
 * in their trailing comments, so a raw byte holding that character casts directly to the matching
 * member. ErrorInformation packs sixteen separate conditions into the bits of a ushort.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    internal enum ManufacturerCode : byte
    {
        Brother = 0x42, //"B"
    }

    internal enum SeriesCode : byte
    {
        Seven = 0x37, //"7"
    }

    internal enum BrotherModel : byte
    {
        Rj4030 = 0x31, //"1",
        Rj4040 = 0x32, //"2",
        Rj3050 = 0x33, //"3",
        Rj4030Ai = 0x35, //"5",
        Rj4230 = 0x43, //"C",
    }

    internal enum CountryCode : byte
    {
        Default = 0x30, //"0",
    }

    internal enum BatteryLevel : byte
    {
        Full = 0x00,
        Half = 0x01,
        Low = 0x02,
        RequiresChanging = 0x03,
        AcAdapterInUse = 0x04,
    }

    internal enum StatusType : byte
    {
        Reply = 0x00,
        PrintCompleted = 0x01,
        Error = 0x02,
        TurnedOff = 0x04,
        Notification = 0x05,
        PhaseChange = 0x06,
    }
    
    internal enum PhaseType : byte
    {
        Receiving = 0x00,
        Printing = 0x01,
    }

    internal enum NotificationNumber : byte
    {
        Na = 0x00,
        CoolingStarted = 0x03,
        CoolingFinished = 0x04,
    }
    
    /// <summary>
    /// Each member is a single distinct bit, so several errors combine with bitwise OR. None is
    /// zero and means no bit is set, and a test such as (value &amp; CutterJam) != 0 finds one
    /// condition among several.
    /// </summary>
    [Flags]
    internal enum ErrorInformation : ushort
    {
        None = 0x00,
        NoMedia = 0x01,
        EndOfMedia = 0x02,
        CutterJam = 0x04,
        Reserved = 0x08,
        PrinterInUse = 0x10,
        PrinterTurnedOff = 0x20,
        HighVoltageAdapter = 0x40,
        FanMotorError = 0x80,
        ReplaceMedia = 0x100,
        ExpansionBufferFull = 0x200,
        CommunicationsError = 0x400,
        BufferFull = 0x800,
        CoverOpen = 0x1000,
        Cancel = 0x2000,
        MediaFeed = 0x4000,
        SystemError = 0x8000, 
    }

    internal enum MediaType : byte
    {
        None = 0x00,
        Continuous = 0x4A, //"J"
        DieCut = 0x4B, //"K"
    }
}
