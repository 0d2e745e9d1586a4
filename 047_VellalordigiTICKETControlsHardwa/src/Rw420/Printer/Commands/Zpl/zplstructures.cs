/*
 * Enumerations for ZPL command names and printer print modes. Explicit values fix each member's
 * number, so Unknown is 5 and UNKNOWN is 11 regardless of where they are declared.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands.Zpl
{
	using Vellalor.digiTICKET.Utilities;

	internal enum CommandType
	{
		CC = 0,
		DF = 1,
		FN = 2,
		Unknown = 5,
		XA = 3,
		XZ = 4
	}

	internal enum PrintMode
	{
		APPLICATOR = 4,
		CUTTER = 3,
		DELAYED_CUT = 5,
		KIOSK = 10,
		LINERLESS_PEEL = 6,
		LINERLESS_REWIND = 7,
		PARTIAL_CUTTER = 8,
		PEEL_OFF = 1,
		REWIND = 0,
		RFID = 9,
		TEAR_OFF = 2,
		UNKNOWN = 11
	}
}
