/*
 * A decoded picture: raw bytes with their System.Drawing image format, pixel format and size.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Vellalor.digiTICKET.Decoding.Image
{
	public interface IDecodedImage : IDecodedObject
	{
		byte[] ImageData { get; }

		ImageFormat ImageFormat { get; }

		PixelFormat PixelFormat { get; }

		Size Size { get; }
	}
}
