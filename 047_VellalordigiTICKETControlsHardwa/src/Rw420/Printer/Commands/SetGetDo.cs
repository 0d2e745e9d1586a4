/*
 * Builds "! U1" setvar, getvar and do command strings for a printer. Get and Do send theirs and
 * wait up to the given timeout for the printer's reply. Set only encodes and writes its command
 * and returns nothing.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands
{
	internal static class SetGetDo
	{
		private const string PREFIX = "! U1";
		public static string Do(IZebraPrinter printer, string setting, string value, TimeSpan maxTimeoutForRead)
		{
			// Every double quote is stripped after formatting, including any inside setting or
			// value, so do "a" "b" goes out as "! U1 do a b\r\n".
			return printer.WriteAndReadResponse(string.Format("{0} do \"{1}\" \"{2}\"\r\n", PREFIX, setting, value).Replace("\"", string.Empty), maxTimeoutForRead);
		}

		public static string Get(IZebraPrinter printer, string setting, TimeSpan maxTimeoutForRead)
		{
			return printer.WriteAndReadResponse(string.Format("{0} getvar \"{1}\"\r\n", PREFIX, setting), maxTimeoutForRead);
		}

		public static void Set(IZebraPrinter printer, string setting, string value)
		{
			var command = string.Format("{0} setvar \"{1}\" \"{2}\"\r\n", PREFIX, setting, value);
			// The printer's own Encoding turns the command into bytes.
			var data = printer.Encoding.GetBytes(command);
			printer.Write(data, 0, data.Length);
		}
	}
}
