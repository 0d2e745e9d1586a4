using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Printer;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Rw420.Scanning
{
    /// <summary>
    /// Provides the instance of <see cref="Rw420Scanner"/> for a given <see cref="Rw420Printer"/>.
    /// </summary>
    [IsValidProvider(typeof(IsZebra))]
    public class Rw420ScannerProvider : ScannerAttachedToPrinterProvider<Rw420PrinterProvider>
    {
        /// <summary>
        /// No query is made to the printer, so every RW420 printer is treated as having a scanner.
        /// </summary>
        protected override bool? GetHasAttachedScannerFromPrinter(IPrinter printer)
        {
            // Rw420 always has a scanner  
            return true;
        }

        protected override IScanner CreateDevice(IPrinter hostDevice)
        {
            // The cast needs the host to be an Rw420Printer; any other printer type throws here.
            return new Rw420Scanner((Rw420Printer)hostDevice);
        }
    }
}
