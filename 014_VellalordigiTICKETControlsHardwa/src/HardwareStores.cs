/*
 * Gathers each device kind's shared store behind one static class. Every property returns the
 * Default instance of its store type, so code that reaches a store here and code that uses the
 * store class directly see the same devices and the same events.
 */
using Vellalor.digiTICKET.Controls.Hardware.Audio;
using Vellalor.digiTICKET.Controls.Hardware.Fingerprinting;
using Vellalor.digiTICKET.Controls.Hardware.Imaging;
using Vellalor.digiTICKET.Controls.Hardware.Location;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;

namespace Vellalor.digiTICKET.Controls.Hardware
{
	/// <summary>
	/// The shared device stores, one per kind of device.
	/// </summary>
	public static class HardwareStores
	{
		public static AudioCaptureStore AudioCapture
		{
			get { return AudioCaptureStore.Default; }
		}

		public static AudioPlaybackStore AudioPlayback
		{
			get { return AudioPlaybackStore.Default; }
		}

		public static AudioConverterStore AudioConverter
		{
			get { return AudioConverterStore.Default; }
		}

		public static FingerprintCaptureStore FingerprintCapture
		{
			get { return FingerprintCaptureStore.Default; }
		}

		public static PhotoCaptureStore PhotoCapture
		{
			get { return PhotoCaptureStore.Default; }
		}

		public static LocationProviderStore LocationProvider
		{
			get { return LocationProviderStore.Default; }
		}

		public static PrinterStore Printer
		{
			get { return PrinterStore.Default; }
		}

		public static ScannerStore Scanner
		{
			get { return ScannerStore.Default; }
		}
	}
}
