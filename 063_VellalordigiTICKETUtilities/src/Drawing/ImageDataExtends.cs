using System.Drawing;
using System.IO;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
	public static class ImageDataExtends
	{
		/// <summary>The image the bytes encode (PNG, JPEG, BMP, ...).</summary>
		public static Image AsImage(this byte[] value)
		{
			using (var stream = new MemoryStream(value))
				return new Bitmap(Image.FromStream(stream));
		}
	}
}
