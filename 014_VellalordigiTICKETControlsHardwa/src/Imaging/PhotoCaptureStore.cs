/*
 * Holds the one shared store of photo capture devices; the private constructor leaves Default as
 * its only instance.
 */
using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.Imaging
{
	public sealed class PhotoCaptureStore : HardwareStore<IPhotoCapture>
	{
		private static readonly PhotoCaptureStore _Default = new PhotoCaptureStore();

		private PhotoCaptureStore()
		{
		}

		public static PhotoCaptureStore Default
		{
			get { return _Default; }
		}
	}
}
