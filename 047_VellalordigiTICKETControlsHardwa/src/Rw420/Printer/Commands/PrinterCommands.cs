/*
 * Converts between the printer's drive letters and PrinterDrive values in both directions; for the
 * three known drives the two overloads are exact inverses.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer.Commands
{
    /// <summary>
    /// The printer's drive letters, shared by its ZPL and CPCL commands: E onboard flash,
    /// B memory card, R RAM.
    /// </summary>
    internal abstract class PrinterCommands
    {
        public static bool TryParsePrinterDrive(char value, out PrinterDrive result)
        {
            // Letters are matched case-insensitively, so 'r' and 'R' both give Ram.
            switch (char.ToUpperInvariant(value))
            {
                case 'E': result = PrinterDrive.OnboardFlash; return true;
                case 'B': result = PrinterDrive.MemoryCard; return true;
                case 'R': result = PrinterDrive.Ram; return true;
                // An unknown letter still sets OnboardFlash, so callers must test the return
                // value, not the result.
                default: result = PrinterDrive.OnboardFlash; return false;
            }
        }

        public static bool TryParsePrinterDrive(PrinterDrive value, out char result)
        {
            switch (value)
            {
                case PrinterDrive.OnboardFlash: result = 'E'; return true;
                case PrinterDrive.MemoryCard: result = 'B'; return true;
                case PrinterDrive.Ram: result = 'R'; return true;
                // '\0' marks that there is no letter for an undefined enum value.
                default: result = '\0'; return false;
            }
        }
    }
}
