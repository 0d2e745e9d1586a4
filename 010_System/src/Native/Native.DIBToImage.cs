using System;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Drawing;
using System.Drawing.Imaging;

namespace System.Native
{
	public static partial class Win32
	{
		internal static Image DibToImage (IntPtr dibData)
		{
			var bmiHeader = (BITMAPINFOHEADER)Marshal.PtrToStructure(dibData, typeof(BITMAPINFOHEADER));
			int numberOfColors = (int)bmiHeader.ClrUsed;
			// Zero ClrUsed means a full palette for depths below 24, e.g. 8 bits give 256 colors.
			if (numberOfColors == 0)
				if (bmiHeader.biBitCount < 24)
					numberOfColors = 1 << bmiHeader.biBitCount;  // 2 to the power of BitsPerPixel
			
			uint imageSize = bmiHeader.SizeImage;
			if (imageSize == 0)
			{
				// Size of the image is calculated based on the data in BITMAPINFOHEADER
				// biWidth is specified in pixels, and needs to be rounded to the nearest DWORD boundary
				//    The number of bytes per row can be calculated as follows:
				//    bytes per row = ((biWidth * BitsPerPixel + 31) & ~31) / 8
				//    or
				//    DWORD DIBWIDTHBYTES(bmiHeader) (ulWidth * (DWORD)(bmiHeader)->biBitCount + 31) / 32 * 4)
				//    The total size of the image in bytes = bytes per row * biHeight
				imageSize = (uint)(((bmiHeader.biWidth * bmiHeader.biBitCount + 31) & ~31) >> 3) * (uint)bmiHeader.biHeight;
			}

			Bitmap bmp;
			int[] colors;
			switch (bmiHeader.biBitCount)
			{
				case 1:
					bmp = new Bitmap(bmiHeader.biWidth, bmiHeader.biHeight, PixelFormat.Format1bppIndexed);
					colors = new int[2];
					break;
				case 4:
					bmp = new Bitmap(bmiHeader.biWidth, bmiHeader.biHeight, PixelFormat.Format4bppIndexed);
					colors = new int[16];
					break;
				case 8:
					bmp = new Bitmap(bmiHeader.biWidth, bmiHeader.biHeight, PixelFormat.Format8bppIndexed);
					colors = new int[256];
					break;
				case 24:
				case 32:
					// 24-bit data goes into a 24bpp RGB bitmap, 32-bit data into a 32bpp ARGB bitmap.
					bmp = new Bitmap(bmiHeader.biWidth, bmiHeader.biHeight, bmiHeader.biBitCount == 24 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppArgb);
					colors = new int[0];
					break;
				default:
					throw new Exception ("Unexpected number of bits:" + bmiHeader.biBitCount);
			}
			
			// Fill in the color palette in the Bitmap Object
			if (bmiHeader.biBitCount < 24)
			{
				var pal = bmp.Palette;
				Marshal.Copy(dibData + Marshal.SizeOf(typeof(BITMAPINFOHEADER)), colors, 0, colors.Length);
				int paletteCount = Math.Min(numberOfColors, Math.Min(colors.Length, pal.Entries.Length));
				for (int i = 0; i < paletteCount; i++)
					pal.Entries[i] = Color.FromArgb(colors[i] | -16777216);
				
				// The palette must be assigned back; editing the fetched copy alone does not
				// change the bitmap.
				bmp.Palette = pal;
			}

			// Copy the image data
			long strideLong = (((long)bmiHeader.biWidth * bmiHeader.biBitCount + 31) & ~31L) >> 3;
			// Rejects widths whose padded row length would be zero, negative or too large for an
			// int.
			if (strideLong <= 0 || strideLong > int.MaxValue)
			{
				bmp.Dispose();
				throw new Exception ("Unexpected bitmap width:" + bmiHeader.biWidth);
			}
			int stride = (int)strideLong;
			BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
			try
			{
				// Pixel data follows the header and the palette, which is 4 bytes per entry.
				IntPtr pixel = dibData + Marshal.SizeOf(typeof(BITMAPINFOHEADER)) + numberOfColors * 4;
				IntPtr scan0 = bmpData.Scan0;
				// Only positive bottom-up heights copy rows, since the count comes from biHeight.
				int rows = Math.Min(bmiHeader.biHeight, bmpData.Height);
				// Never copies more than a destination row can hold.
				int rowBytes = Math.Min(stride, Math.Abs(bmpData.Stride));
				// DIB rows run bottom-up, so source row n goes to destination row rows-1-n.
				for (int height = 0; height < rows; height++)
					memcpy(scan0 + bmpData.Stride * (rows - 1 - height),
					       pixel + stride * height,
					       rowBytes);
			}
			finally
			{
				bmp.UnlockBits(bmpData);
			}
			return bmp;
		}
	}
}
