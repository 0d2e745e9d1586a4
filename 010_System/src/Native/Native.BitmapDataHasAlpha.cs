/*
 * Scans locked bitmap data row by row and reports whether any pixel has a nonzero last byte,
 * stopping at the first one found.
 */
using System.Runtime.InteropServices;
using System.Drawing.Imaging;

namespace System.Native
{
	public static partial class Win32
	{
		public static bool BitmapDataHasAlpha(BitmapData bmpData)
		{
			if (bmpData == null)
				throw new ArgumentNullException("bmpData");
			
			bool hasAlpha = false;
			// A 32-bit format gives 4 bytes per pixel, so offset 3 of each pixel is tested, which
			// is the alpha byte in 32-bit ARGB memory order.
			int bytesPerPixel = GetPixelFormatSize(bmpData.PixelFormat) / 8;
			var data = new byte[bmpData.Stride];
			long scan0 = bmpData.Scan0.ToInt64();
			for (int i = 0; i < bmpData.Height && !hasAlpha; i++)
			{
				// Each row starts at Scan0 plus the row index times Stride and is copied into the
				// managed buffer before it is tested.
				var pHeader = new IntPtr(scan0 + (i * bmpData.Stride));
				Marshal.Copy(pHeader, data, 0, data.Length);
				
				for (int k = bytesPerPixel - 1; k < Math.Abs(bmpData.Stride); k += bytesPerPixel)
					if (data[k] != 0)
				{
					hasAlpha = true;
					break;
				}
			}
			return hasAlpha;
		}
	}
}
