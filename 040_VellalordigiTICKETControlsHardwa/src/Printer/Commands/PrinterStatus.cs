using System;
using System.Collections.Generic;
using System.Native;
using System.Runtime.InteropServices;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands {
	/// <summary>
	/// Defines a collection of PrinterError enum values as a set of flags that an error status can have.
	/// </summary>
	/// <remarks>The source for the printer this belongs to used the macros from MSDN to handle tests for flags in the set as such, so will the methods on this have semblance to those macros.</remarks>
	[Flags]
	internal enum ErrorInformation : UInt16 {
		/// <summary>
		/// Printer has no error with with/last command.
		/// </summary>
		None = 0x0000,
		/// <summary>
		/// No paper
		/// </summary>
		NoPaper = 0x0001,
		/// <summary>
		/// End of medial.
		/// </summary>
		EndOfMedia = 0x0002,
		/// <summary>
		/// Cutter jam.
		/// </summary>
		CutterJam = 0x0004,
		/// <summary>
		/// Printer in use.
		/// </summary>
		PrinterInUse = 0x0010,
		/// <summary>
		/// Printer is turned off.
		/// </summary>
		PrinterOff = 0x0020,
		/// <summary>
		/// Printer high-voltage error. 
		/// </summary>
		HighVoltage = 0x0040,
		/// <summary>
		/// Fan error.
		/// </summary>
		Fan = 0x0080,
		/// <summary>
		/// No paper.
		/// </summary>
		NoPaperAlt = 0x0100,
		/// <summary>
		/// Error in expansion buffer.
		/// </summary>
		ExpansionBufferError = 0x0200,
		/// <summary>
		/// Communication error.
		/// </summary>
		CommunicationError = 0x0400,
		/// <summary>
		/// Printer buffer is full.
		/// </summary>
		PrinterBufferIsFull = 0x0800,
		/// <summary>
		/// Cover is open.
		/// </summary>
		CoverIsOpen = 0x1000,
		/// <summary>
		/// Cancel error.
		/// </summary>
		Cancel = 0x2000,
		/// <summary>
		/// Error in printing of multiple cut sheets.
		/// </summary>
		CutSheetPrintError = 0x4000,
		/// <summary>
		/// Unknown error.
		/// </summary>
		UnknownError = 0x8000,
	}

	/// <summary>
	/// Wrapper for turning a raw <see cref="ErrorInformation"/> into the set of printer errors it represents.
	/// </summary>
	internal static class ErrorInformationExtends {
		/// <summary>
		/// Get each error from the error value in the order that the errors are set on the printer.
		/// </summary>
		public static IEnumerable<PrinterException> GetErrors(this ErrorInformation source) {
			// Tracks whether any known flag matched, so a nonzero value made only of undefined
			// bits (such as 0x0008) still yields one error.
			var gotAnyError = false;
			// A value of None yields an empty sequence, which callers read as no error.
			if (source != ErrorInformation.None) {
				gotAnyError = false;

				// Errors are yielded in ascending bit order, so callers taking the first get the
				// lowest set flag.
				if ((source & ErrorInformation.NoPaper) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer is out of paper.  Please load paper and try again.");
				}
				if ((source & ErrorInformation.EndOfMedia) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer end of media error.  Please try again.");
				}
				if ((source & ErrorInformation.CutterJam) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer cutter jam.  Please fix the jam and try again");
				}
				if ((source & ErrorInformation.PrinterInUse) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer is already in use.  Please try again.");
				}
				if ((source & ErrorInformation.PrinterOff) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer has turned off.  Please turn on the printer and try again.");
				}
				if ((source & ErrorInformation.HighVoltage) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer high voltage adapter error.  Please replace the voltage adapter and try again");
				}
				if ((source & ErrorInformation.Fan) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer fan motor error.  Please reset the printer and try again.");
				}
				// This bit gives the same out-of-paper message as NoPaper, so both set yields it
				// twice.
				if ((source & ErrorInformation.NoPaperAlt) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer is out of paper.  Please load paper and try again.");
				}
				if ((source & ErrorInformation.ExpansionBufferError) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer expansion buffer is full.  Please reset the printer and try again.");
				}
				if ((source & ErrorInformation.CommunicationError) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer communications error.  Please reset the printer and try again.");
				}
				if ((source & ErrorInformation.PrinterBufferIsFull) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer buffer is full.  Please reset the printer and try again.");
				}
				if ((source & ErrorInformation.CoverIsOpen) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer cover is open.  Please close the cover and try again.");
				}
				if ((source & ErrorInformation.Cancel) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer cancel error.  Please try again.");
				}
				// This bit reuses the out-of-paper message.
				if ((source & ErrorInformation.CutSheetPrintError) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer is out of paper.  Please load paper and try again.");
				}
				if ((source & ErrorInformation.UnknownError) != 0) {
					gotAnyError = true;
					yield return new PrinterException("Printer error.  Please reset the printer and try again.");
				}

				// Only reached when bits outside the defined flags are set.
				if (!gotAnyError) {
					yield return new PrinterException("Unrecognized printer error.  Please reset the printer and try again.");
				}
			}
		}
	}

	/// <summary>
	/// Struct of byte sized enums, that handle the parsing for all the printer statuses.
	/// </summary>
	internal struct PrinterStatus {
		/// <summary>
		/// Create the status wrapper for the raw data.
		/// </summary>
		public PrinterStatus(byte[] data) {
			// The array is kept, not copied, and every property indexes it directly, so it must
			// hold at least 32 bytes.
			_Data = data;
		}

		/// <summary>
		/// The method that parses the bytes up and processes them safely.
		/// </summary>
		public static bool TryParse(byte[] data, int startIndx, int count, out PrinterStatus result) {
			// Only a full 32-byte reply that fits inside data from startIndx is accepted.
			if ((data != null) && (count == 32) && (startIndx > -1) && ((startIndx + count) <= data.Length)) {
				//We create an isolated stream of data to use for a struct pack on, this guarantees us we don't go off of structure boundaries.
				var rawData = new byte[32];
				// Copying into a fresh 32-byte array means later changes to the caller's buffer do
				// not reach the status.
				Buffer.BlockCopy(data, startIndx, rawData, 0, count);
				
				result = new PrinterStatus(rawData);

				// Accepted only when the fixed header fields match: mark 0x80, size 32, and zero
				// in Reserved1, NumberOfColors and Density.
				return !((result.PrintHeadMark != 0x80) || (result.Size != 32) || (result.Reserved1 != 0x00) || (result.NumberOfColors != 0x00) || (result.Density != 0x00));
			} else {
				// On failure the result has no data, and reading any property from it would throw.
				result = default(PrinterStatus);
				return false;
			}
		}

		/// <summary>
		/// Lets Marshal.SizeOf report 32 for this struct, the count the printers ask TryParse to
		/// check.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		private byte[] _Data;

		#region Bytes
		/// <summary>
		/// 00h: Print head mark (fixed at 80h) (128)
		/// </summary>
		public byte PrintHeadMark {
			get { return _Data[0]; }
		}
		/// <summary>
		/// 01h: Size (fixed at 20h (fixed at 32) )
		/// </summary>
		public byte Size {
			get { return _Data[1]; }
		}
		/// <summary>
		/// 02h: Manufacturer code (fixed at 42h) (The manufacture's code makes every other code make sense)
		/// </summary>
		public ManufacturerCode ManufacturerCode {
			get { return (ManufacturerCode)_Data[2]; }
		}
		/// <summary>
		/// 03h: Series code (fixed)
		/// </summary>
		public SeriesCode Series {
			get { return (SeriesCode)_Data[3]; }
		}
		/// <summary>
		/// 04h: Model code
		/// </summary>
		public BrotherModel Model {
			get { return (BrotherModel)_Data[4]; }
		}
		/// <summary>
		/// 05h: Country code
		/// </summary>
		public CountryCode CountryCode {
			get { return (CountryCode)_Data[5]; }
		}
		/// <summary>
		/// 06h: Battery level (fixed as 0) (0=empty -> 6 = Full)
		/// </summary>
		public BatteryLevel BatteryLevel {
			get { return (BatteryLevel)_Data[6]; }
		}
		/// <summary>
		/// 07h: Reserved1 (fixed as 0)
		/// </summary>
		byte Reserved1 {
			get { return _Data[7]; }
		}
		/// <summary>
		/// 08h - 09h: Error information
		/// </summary>
		public ErrorInformation ErrorInformation {
			// BitConverter uses the machine's byte order, so on a little-endian device byte 8 is
			// the low byte of the flags.
			get { return (ErrorInformation)BitConverter.ToUInt16(_Data, 8); }
		}
		/// <summary>
		/// 0Ah: Media width tape width (mm)
		/// </summary>
		public byte MediaWidth { get { return _Data[10]; } }
		/// <summary>
		/// 0Bh: Media type
		/// </summary>
		public MediaType MediaType { get { return (MediaType)_Data[11]; } }
		/// <summary>
		/// 0Ch: Number of colors for print
		/// </summary>
		public byte NumberOfColors { get { return _Data[12]; } }
		/// <summary>
		/// 0Dh + 11h: Media length tape length (mm) (only effective for die cut labels)
		/// </summary>
		public UInt16 MediaLength { get { return Win32.MAKEWORD(_Data[17], _Data[13]); } }
		/// <summary>
		/// 0Eh: Media sensor value (immediate value)
		/// </summary>
		public byte MediaSensorValue { get { return _Data[14]; } }
		/// <summary>
		/// 0Fh: Mode setting
		/// </summary>
		public byte Mode { get { return _Data[15]; } }
		/// <summary>
		/// 10h: Density (print density information:) (0-5: Number of steps)
		/// </summary>
		public byte Density { get { return _Data[16]; } }
		/// <summary>
		/// 12h: Status type
		/// </summary>
		public StatusType StatusType { get { return (StatusType)_Data[18]; } }
		/// <summary>
		/// 13h: Phase type
		/// </summary>
		public PhaseType PhaseType { get { return (PhaseType)_Data[19]; } }
		/// <summary>
		/// 14h - 15h: Phase number
		/// </summary>
		public UInt16 PhaseNumber { get { return BitConverter.ToUInt16(_Data, 20); } }
		/// <summary>
		/// 16h: Notification number
		/// </summary>
		public NotificationNumber Notification { get { return (NotificationNumber)_Data[22]; } } // Notification number
		/// <summary>
		/// 17h: Expansion area (fixed as 0)
		/// </summary>
		public byte ExpansionArea { get { return _Data[23]; } }
		/// <summary>
		/// 18h - 1Fh: Reserved2 (fixed as 0)
		/// </summary>
		byte[] Reserved2 { get { return _Data.SubArray(24, 8); } }
		#endregion
	}
}
