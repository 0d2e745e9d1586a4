using System.Drawing;
using System.Drawing.Imaging;

namespace Vellalor.digiTICKET.Decoding.Image
{
	/// <summary>
	/// A decoded image with the key that preceded it in the scan ("key|image bytes").
	/// </summary>
	internal class DecodedKeyedImage : IDecodedImage
	{
		private readonly IDecodedImage _Image;

		public DecodedKeyedImage(string key, IDecodedImage image)
		{
			Key = key;
			_Image = image;
		}

		public string Key { get; private set; }

		public byte[] ImageData { get { return _Image.ImageData; } }

		public ImageFormat ImageFormat { get { return _Image.ImageFormat; } }

		public PixelFormat PixelFormat { get { return _Image.PixelFormat; } }

		public Size Size { get { return _Image.Size; } }
	}
}
