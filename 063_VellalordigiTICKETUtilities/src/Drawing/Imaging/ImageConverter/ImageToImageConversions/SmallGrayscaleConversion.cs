/*
 * Grays pixel data in place by overwriting the first three bytes of each pixel with one weighted
 * sum; it assumes the data holds whole pixels of at least three bytes.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing.Imaging.ImageConverter.ImageToImageConversions
{
    using System;
    using System.Collections.Generic;
    using System.Drawing.Imaging;

    public class SmallGrayscaleConversion : SmallImageToImageConversion
	{
		private const float BLUE_FACTOR = 0.114f;
		private const float GREEN_FACTOR = 0.587f;
		private const float RED_FACTOR = 0.299f;

		public override IEnumerable<PixelFormat> SupportedFormats
		{
			get { return ImageConverter.OneBytePerChannelFormats; }
		}

		protected override void Convert(ImageData<byte[]> imageData)
		{
			if (imageData == null)
			{
				throw new ArgumentNullException("imageData");
			}
			var bytes = imageData.Data;
			for (var i = 0; i < bytes.Length; i += imageData.BytesPerPixel)
			{
				// The sum is computed from the original three bytes before any of them is
				// overwritten. Byte 0 is weighted 0.299, byte 1 0.587 and byte 2 0.114, so 200,
				// 100, 50 gives 124.2, truncated to 124.
				bytes[i + 0] = bytes[i + 1] = bytes[i + 2] = (byte)((bytes[i] * RED_FACTOR) + (bytes[i + 1] * GREEN_FACTOR) + (bytes[i + 2] * BLUE_FACTOR));
			}
		}
	}
}
