/*
 * Exposes a decoded image as raw bytes with its file format, pixel format and dimensions.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Vellalor.digiTICKET.Decoding.Image
{
	public interface IDecodedImage : IDecodedObject
	{
		Byte[] ImageData { get; }
		
		ImageFormat ImageFormat { get; }

		PixelFormat PixelFormat { get; }

		Size Size { get; }
	}
}
