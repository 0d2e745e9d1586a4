/*
 * Wraps a 32-byte status reply and exposes each byte or byte pair as a typed property, casting to
 * the enums declared beside it. TryParse is the checked entry point: it rejects anything other
 * than exactly 32 in-range bytes, copies them into a new array, and accepts them only when fixed
 * header bytes hold expected values. Properties index the array directly, so a default instance
 * throws on any access. That includes the instance TryParse returns when its length check fails.
 */
using System;
using System.Native;
using System.Runtime.InteropServices;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
	internal struct PrinterStatus
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		private byte[] _Data;

		public byte PrintHeadMark
		{
			get { return _Data[0]; }
		}
		public byte Size
		{
			get { return _Data[1]; }
		}
		public ManufacturerCode ManufacturerCode
		{
			get { return (ManufacturerCode)_Data[2]; }
		}
		public SeriesCode Series
		{
			get { return (SeriesCode)_Data[3]; }
		}
		public BrotherModel Model
		{
			get { return (BrotherModel)_Data[4]; }
		}
		public CountryCode CountryCode
		{
			get { return (CountryCode)_Data[5]; }
		}
		public BatteryLevel BatteryLevel
		{
			get { return (BatteryLevel)_Data[6]; }
		}
		private byte Reserved1
		{
			get { return _Data[7]; }
		}
		public ErrorInformation ErrorInformation
		{
			// BitConverter combines bytes 8 and 9 in the machine's byte order, and several
			// ErrorInformation flags can be set in the result at once.
			get { return (ErrorInformation)BitConverter.ToUInt16(_Data, 8); }
		}
		public byte MediaWidth
		{
			get { return _Data[10]; }
		}
		public MediaType MediaType
		{
			get { return (MediaType)_Data[11]; }
		}
		public byte NumberOfColors
		{
			get { return _Data[12]; }
		}
		public UInt16 MediaLength
		{
			// Combines two non-adjacent bytes, 17 and 13, through MAKEWORD instead of reading a
			// consecutive pair.
			get { return Win32.MAKEWORD(_Data[17], _Data[13]); }
		}
		public byte MediaSensorValue
		{
			get { return _Data[14]; }
		}
		public byte Mode
		{
			get { return _Data[15]; }
		}
		public byte Density
		{
			get { return _Data[16]; }
		}
		public StatusType StatusType
		{
			get { return (StatusType)_Data[18]; }
		}
		public PhaseType PhaseType
		{
			get { return (PhaseType)_Data[19]; }
		}
		public UInt16 PhaseNumber
		{
			get { return BitConverter.ToUInt16(_Data, 20); }
		}
		public NotificationNumber Notification
		{
			get { return (NotificationNumber)_Data[22]; }
		}
		public byte ExpansionArea
		{
			get { return _Data[23]; }
		}
		private byte[] Reserved2
		{
			get { return _Data.SubArray(24, 8); }
		}

		/// <summary>
		/// Keeps the given array without copying it or checking its length, so an array shorter
		/// than 32 bytes makes later property reads throw.
		/// </summary>
		public PrinterStatus(byte[] data)
		{
			_Data = data;
		}

		public static bool TryParse(byte[] data, int startIndx, int count, out PrinterStatus result)
		{
			Boolean retVal;

			if (data == null || count != 32 || startIndx < 0 || (startIndx + count) > data.Length)
			{
				result = new PrinterStatus();
				retVal = false;
			}
			else
			{
				var buffer = new byte[32];
				Buffer.BlockCopy(data, startIndx, buffer, 0, count);
				result = new PrinterStatus(buffer);

				// A correctly sized buffer still fails unless byte 0 is 128, byte 1 is 32, and
				// bytes 7, 12 and 16 are all zero.
				retVal = result.PrintHeadMark == 128 && result.Size == 32 && result.Reserved1 == 0 &&
						result.NumberOfColors == 0 && result.Density == 0;
			}

			return retVal;
		}
	}	
}
