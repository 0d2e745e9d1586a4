/*
 * Settable holder for image bytes together with their image format, pixel format and dimensions,
 * exposed through IDecodedImage.
 */
using System.Drawing;
using System.Drawing.Imaging;

using Vellalor.digiTICKET.Decoding.Image;

namespace Vellalor.digiTICKET.Decoding.Image
{
	internal class DecodedImage : IDecodedImage
	{
		public byte[] ImageData { get; set; }

		public ImageFormat ImageFormat { get; set; }

		public PixelFormat PixelFormat { get; set; }

		public Size Size { get; set; }
	}
}
