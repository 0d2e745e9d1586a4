using System.Native;
using System.Net.Bluetooth;
using Vellalor.digiTICKET.Controls.Hardware.Brother.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Scanning {
	/// <summary>
	/// A provider for <see cref="Rj4030Scanner" />, which is exposed by the RJ4030/4030Ai printer
	/// which is a simple magnetic stripe reader
	/// </summary>
	[IsValidProvider(typeof(IsBrother))]
	public class Rj4030ScannerProvider : ScannerAttachedToPrinterProvider<Rj4030PrinterProvider> {
		/// <summary>
		/// The answer comes from configuration, not from the printer passed in.
		/// </summary>
		protected override bool? GetHasAttachedScannerFromPrinter(IPrinter printer) {
			return Vellalor.digiTICKET.Configuration.Current.Mobile.Hardware.Scanning.MagStripeScanner.ScannerAttachedToDevice;
		}

		protected override IScanner CreateDevice(IPrinter hostDevice) {
			// The host must be an Rj4030Printer or this cast throws.
			return new Rj4030Scanner((Rj4030Printer)hostDevice);
		}
	}
}
