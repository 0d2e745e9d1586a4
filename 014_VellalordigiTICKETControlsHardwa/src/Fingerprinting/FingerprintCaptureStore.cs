/*
 * Gives one shared store of fingerprint capture devices, created once in a static field; the
 * private constructor keeps Default the only instance.
 */
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Fingerprinting
{
	public sealed class FingerprintCaptureStore : HardwareStore<IFingerprintCapture>
	{
		private static FingerprintCaptureStore _Default = new FingerprintCaptureStore();

		private FingerprintCaptureStore()
		{
		}

		public static FingerprintCaptureStore Default
		{
			get { return _Default; }
		}
	}
}
