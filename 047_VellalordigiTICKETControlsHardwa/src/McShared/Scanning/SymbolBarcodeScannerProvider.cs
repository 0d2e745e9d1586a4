/*
 * Supplies at most one barcode scanner and is gated by the two model validity providers named in
 * its attributes. It builds a SymbolBarcodeScanner and passes it on only when the scanner's device
 * state includes Ready. Otherwise it reports false with a null result.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Scanning
{
	[IsValidProvider(typeof(Vellalor.digiTICKET.Controls.Hardware.Zebra.Mc65.IsMc65))]
	[IsValidProvider(typeof(Vellalor.digiTICKET.Controls.Hardware.Zebra.Mc67Na.IsMc67Na))]
	public class SymbolBarcodeScannerProvider : HardwareDeviceProvider<IScanner>
	{
		protected override bool TryCreateDevices(out IEnumerable<IScanner> result)
		{
			IScanner item;
			// A null result, not an empty sequence, signals that no scanner is available.
			result = TryCreateItem(out item) ? new[] { item } : null;
			return result != null;
		}

		private static bool TryCreateItem(out IScanner result)
		{
			result = new SymbolBarcodeScanner();
			// HasFlag tests only the Ready bit, so other state flags set alongside it do not block
			// creation.
			if (result.DeviceState.HasFlag(HardwareDeviceStates.Ready) == false)
			{
				result = null;
			}
			return result != null;
		}
	}
}
