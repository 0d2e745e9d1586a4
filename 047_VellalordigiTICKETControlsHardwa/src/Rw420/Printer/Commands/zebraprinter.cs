/*
 * Defines the Zebra printer contract, which adds a synchronous command-and-reply call with a
 * timeout to the general printer interfaces, plus enums for storage drives and command languages.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands
{
	using Vellalor.digiTICKET.Controls.Hardware.Printer;
	using System;

	internal interface IZebraPrinter : IPrinter, IHardwareDevice, IDisposable, Vellalor.digiTICKET.Utilities.INamed, IComparable<IPrinter>
	{
		string WriteAndReadResponse(string command, TimeSpan timeout);
	}

	internal enum PrinterDrive
	{
		OnboardFlash,
		MemoryCard,
		Ram
	}

	internal enum PrinterLanguage
	{
		ZPL,
		CPCL
	}
}
