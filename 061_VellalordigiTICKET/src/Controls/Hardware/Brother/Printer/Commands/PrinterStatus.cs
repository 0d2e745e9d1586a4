/*
 * Reads a 32-byte printer status reply and exposes each fixed byte offset as a typed property.
 * TryParse copies exactly 32 bytes out of a larger buffer into a private array. It builds the
 * struct over that copy and accepts it only when five bytes hold their fixed values. Properties
 * read the array lazily, so a default-constructed value has no array and any property access
 * throws.
 */
using System;
using System.Native;
using System.Runtime.InteropServices;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
	/// <summary>
	/// The MarshalAs attribute lets the struct marshal as a 32-byte inline block.
	/// </summary>
	internal struct PrinterStatus
	{
		// Fields
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
		private Byte[] _Data;
		
		// Instance Properties
		public Byte PrintHeadMark
		{
			get { return _Data[0]; }
		}
		public Byte Size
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
		private Byte Reserved1
		{
			get { return _Data[7]; }
		}
		public ErrorInformation ErrorInformation
		{
			// BitConverter uses machine byte order, so on little-endian hosts byte 8 is the low
			// byte and byte 9 the high byte.
			get { return (ErrorInformation)BitConverter.ToUInt16(_Data, 8); }
		}
		public Byte MediaWidth
		{
			get { return _Data[10]; }
		}
		public MediaType MediaType
		{
			get { return (MediaType)_Data[11]; }
		}
		public Byte NumberOfColors
		{
			get { return _Data[12]; }
		}
		public UInt16 MediaLength
		{
			// The two halves come from bytes 17 and 13, which are not adjacent in the buffer.
			get { return Win32.MAKEWORD(_Data[17], _Data[13]); }
		}
		public Byte MediaSensorValue
		{
			get { return _Data[14]; }
		}
		public Byte Mode
		{
			get { return _Data[15]; }
		}
		public Byte Density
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
		public Byte ExpansionArea
		{
			get { return _Data[23]; }
		}
		private Byte[] Reserved2
		{
			get { return _Data.SubArray(24, 8); }
		}
		
		// Constructors
		public PrinterStatus(Byte[] data)
		{
			// Stores the caller's array reference without copying, so later changes to that array
			// show through the properties.
			_Data = data;
		}
		// Static Methods
		public static Boolean TryParse(Byte[] data, Int32 startIndx, Int32 count, out PrinterStatus result)
		{
			// Make sure we have the appropriate data and size
			if(data != null && count == 32 && startIndx > -1 && (startIndx + count) <= data.Length)
			{
				// Create a temporary data array
				Byte[] parseData = new Byte[32];
				
				// Copy the data
				Buffer.BlockCopy(data, startIndx, parseData, 0, count);
				
				// Set the data
				result = new PrinterStatus(parseData);
				
				// Validate all the "constant" expected values
				return (result.PrintHeadMark == 0x80) && (result.Size == 0x20) && (result.Reserved1 == 0x00) && (result.NumberOfColors == 0x00) && (result.Density == 0x00);
			}
			
			// Default value
			result = new PrinterStatus();
			// The default result has a null array, so callers must check the return value before
			// reading any property.
			return false;
		}
		
	}
}
