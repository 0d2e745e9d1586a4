/*
 * Enum types for the fields of a printer status reply. Each is backed by byte, except the two-byte
 * error field, which uses UInt16 to match what PrinterStatus casts from.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{	internal enum ManufacturerCode : byte
	{
		Brother = 0x42 // 66
	}

	internal enum SeriesCode : byte
	{
		Seven = 0x37 // 55
	}

	/// <summary>
	/// Casting a status byte that is not listed here still succeeds and yields an unnamed value;
	/// the same applies to the other byte enums.
	/// </summary>
	internal enum BrotherModel : byte
	{
		Rj4030 = 0x31, // 49
		Rj4040 = 0x32, // 50
		Rj3050 = 0x33, // 51
		Rj4030Ai = 0x35 // 53
	}

	internal enum CountryCode : byte
	{
		Default = 0x30
	}


	internal enum BatteryLevel : byte
	{
		Full = 0x00,
		Half = 0x01,
		Low = 0x02,
		RequiresChanging = 0x03,
		AcAdapterInUse = 0x04
	}

	/// <summary>
	/// Each value is a single bit, so one status word can carry several errors; test with a mask or
	/// HasFlag rather than equality.
	/// </summary>
	[Flags]
	internal enum ErrorInformation : UInt16
	{
		None = 0x0,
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

	internal enum MediaType : byte
	{
		None = 0x00,
		Continuous = 0x4A, // 74
		DieCut = 0x4B // 75
	}

	internal enum StatusType : byte
	{
		Reply = 0x00,
		PrintCompleted = 0x01,
		Error = 0x02,
		TurnedOff = 0x04,
		Notification = 0x05,
		PhaseChange = 0x06
	}

	internal enum PhaseType : byte
	{
		Receiving= 0x00,
		Printing = 0x01
	}

	internal enum NotificationNumber : byte
	{
		Na = 0x00,
		CoolingStarted = 0x03,
		CoolingFinished = 0x04
	}
}
