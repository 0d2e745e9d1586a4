/*
 * Parses printer file references, an optional drive letter and colon before a name that may hold
 * wildcards, into read-only PrinterFile values; Parse and the public TryParse both rely on the
 * internal TryParse to extract the name.
 */
using System;
using System.Text;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands
{
    class PrinterFile
    {
        public PrinterDrive Drive { get; private set; }
        public string FileName { get; private set; }
        public int Size { get; private set; }

        private PrinterFile() { }
        public PrinterFile(PrinterDrive drive, string fileName, int size)
        {
            Drive = drive;
            FileName = fileName;
            Size = size;
        }
        public PrinterFile(PrinterDrive drive, string fileName) : this(drive, fileName, 0) { }

        /// <summary>
        /// Skips leading characters outside the allowed set, then collects letters, digits, '*',
        /// '.' and '?' up to the next other character; "  LOGO.PCX 1234" yields "LOGO.PCX" with
        /// Size 0.
        /// </summary>
        internal static bool TryParse(PrinterDrive drive, string value, out PrinterFile result)
        {
            result = null;
            if (value != null)
            {
                var s = new StringBuilder();
                foreach (char c in value)
                {
                    if (Char.IsLetterOrDigit(c) || c == '*' || c == '.' || c == '?') s.Append(c);
                    else if (s.Length > 0) break;
                }
                if (s.Length > 0) result = new PrinterFile(drive, s.ToString());
            }
            return result != null;
        }
        public static bool TryParse(string value, out PrinterFile result)
        {
            result = null;
            // Inputs of three characters or fewer are rejected.
            if (value != null && value.Length > 3)
            {
                bool ok = true;
                PrinterDrive drive = PrinterDrive.OnboardFlash;
                // Only the character just before the first colon names the drive; with no colon,
                // or one at the start, OnboardFlash is kept.
                int pos = value.IndexOf(':');
                if (pos > 0)
                {
                    if (PrinterCommands.TryParsePrinterDrive(value[pos - 1], out drive)) value = value.Substring(pos + 1);
                    else ok = false;
                }
                if (!ok || !TryParse(drive, value, out result)) result = null;
            }
            return result != null;
        }
        public static PrinterFile Parse(string value)
        {
            PrinterFile rslt;
            // Null or unparseable input throws instead of returning false.
            if (!TryParse(value, out rslt)) throw new FormatException();
            return rslt;
        }
    }
}
