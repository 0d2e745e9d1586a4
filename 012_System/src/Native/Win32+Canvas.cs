using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Native.Drawing;
using System.Native.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Native.Reflection;
using System.Native.Diagnostics;

namespace System.Native
{
	public static partial class Win32
	{
		public static void ImageListAdd(ImageList imageList, SafeHandle hBitmap)
		{
			ImageListAdd(imageList, hBitmap, null);
		}

		public static void ImageListAdd(ImageList imageList, SafeHandle hBitmap, SafeHandle hMask)
		{
			if (imageList == null)
				throw new ArgumentNullException("imageList");
			if (hBitmap == null)
				throw new ArgumentNullException("hBitmap");
			if (hBitmap.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hBitmap");

			// ImageList_Add returns -1 on failure; any other value is the index of the added
			// image.
			if (ImageList_Add(imageList.Handle, hBitmap.DangerousGetHandle(), GetHandleOrZero(hMask)) == -1)
			{
				throw new Win32Exception();
			}
		}

		/// <summary>Blends the source bitmap with the destination bitmap using the alpha channel value specified by the constant sets as the global alpha value. The global alpha value specified by SourceConstantAlpha is combined with any per-pixel alpha values that are in the source. If the source alpha is 0 then all pixels will have alpha of 0. If the source alpha is 255 only constant alpha will be used.</summary>
		/// <remarks>Supported operations. This function can be used only with bitmap that have 32 bits per pixel. Use this function with hcDest not null, BlendOp = AC_SRC_OVER and SourceConstantAlpha = 255 is the same as using BitBlt function with operation set to SRCCOPY.</remarks>
		public static void AlphaBlend(SafeHandle hDestDC, int xDest, int yDest, int wDest, int hDest, SafeHandle hSrcDC, int xSrc, int ySrc, int wSrc, int hSrc, BLENDFUNCTION ftn)
		{
			if (hDestDC == null)
				throw new ArgumentNullException("hDestDC");
			if (hDestDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hDestDC");
			if (hSrcDC == null)
				throw new ArgumentNullException("hSrcDC");
			if (hSrcDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hSrcDC");

			// Both handles are checked as valid above, so GetHandleOrZero always passes their real
			// values.
			MustEqual<bool>(AlphaBlend(GetHandleOrZero(hDestDC), xDest, yDest, wDest, hDest, GetHandleOrZero(hSrcDC), xSrc, ySrc, wSrc, hSrc, ftn), true);
		}

		public static void BitBlt(SafeHandle hDestDC, int destX, int destY, int width, int height, SafeHandle hSrcDC, int sourceX, int sourceY, ROP rasterOperation)
		{
			if (hDestDC == null)
				throw new ArgumentNullException("hDestDC");
			if (hDestDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hDestDC");
			if (hSrcDC == null)
				throw new ArgumentNullException("hSrcDC");
			if (hSrcDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hSrcDC");

			MustEqual<bool>(BitBlt(GetHandleOrZero(hDestDC), destX, destY, width, height, GetHandleOrZero(hSrcDC), sourceX, sourceY, rasterOperation), true);
		}

		public static bool BitmapDataHasAlpha(BitmapData bmpData)
		{
			if (bmpData == null)
				throw new ArgumentNullException("bmpData");

			bool result = false;

			// Each pixel is represented by 32-bits, the alpha value is stored in the last 8-bits.
			int pixelSize = GetPixelFormatSize(bmpData.PixelFormat) / 8;

			// Create byte array to copy scan row into
			byte[] row = new byte[bmpData.Stride];	// Width of a row in bytes

			// Get starting pixel address of scan
			IntPtr pRow = bmpData.Scan0;

			// Step through scan 1 row at a time
			for (int y = 0; y < bmpData.Height && result == false; y++)
			{
				// Copy a row into memory
				pRow = new IntPtr(bmpData.Scan0.ToInt64() + ((long)y * bmpData.Stride));
				// The whole stride is copied, including the padding bytes at the end of each row.
				Marshal.Copy(pRow, row, 0, row.Length);

				// Step one pixel size at a time on this row
				for (int x = (pixelSize - 1); x < Math.Abs(bmpData.Stride); x += pixelSize)
				{
					if (row[x] != 0)
					{
						result = true;
						break;
					}
				}
			}

			return result;
		}

		public static void CopyBitmapData(BitmapData source, BitmapData target)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (target == null)
				throw new ArgumentNullException("target");
			if (source.PixelFormat != target.PixelFormat)
				throw new ArgumentOutOfRangeException("target", "Invalid pixel format");

			// The buffer holds the pixel bytes of one row common to both; each bitmap is indexed
			// with its own stride.
			byte[] Buffer = new byte[GetBytesPerRow(source.PixelFormat, Math.Min(source.Width, target.Width))];
			int rows = Math.Min(source.Height, target.Height);
			for (int i = 0; i < rows; i++)
			{
				Marshal.Copy(new IntPtr(source.Scan0.ToInt64() + ((long)i * (source.Stride))), Buffer, 0, Buffer.Length);
				Marshal.Copy(Buffer, 0, new IntPtr(target.Scan0.ToInt64() + ((long)i * (target.Stride))), Buffer.Length);
			}
		}

		public static Bitmap CreateBitmap(Size size, PixelFormat format)
		{
			IntPtr bits;
			// FromHbitmap copies the pixels, so the GDI bitmap can be disposed when this block
			// ends.
			using (SafeHandle hBmp = GetBitmapHandle(size, format, out bits))
			{
				return GetBitmap(hBmp);
			}
		}

		public static Bitmap CreateBitmap(Size size, Color[] colors)
		{
			if (colors == null)
				throw new ArgumentNullException("colors");
			if (colors == null)
				throw new ArgumentException("Array is empty", "colors");

			RGBQUAD[] rgb_colors = new RGBQUAD[colors.Length];
			for (int i = 0; i < colors.Length; i++)
				rgb_colors[i] = (RGBQUAD)colors[i];

			IntPtr bits;
			using (SafeHandle hBmp = GetBitmapHandle(size, rgb_colors, out bits))
			{
				return GetBitmap(hBmp);
			}
		}

		/// <summary>Creates a bitmap from the specified GDI bitmap handle.</summary>
		public static Bitmap GetBitmap(IntPtr hBmp)
		{
			return Image.FromHbitmap(hBmp);
		}

		/// <summary>Creates a bitmap from the specified GDI bitmap handle.</summary>
		public static Bitmap GetBitmap(SafeHandle hBmp)
		{
			if (hBmp == null)
				throw new ArgumentNullException("hBmp");
			if (hBmp.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hBmp");

			return GetBitmap(hBmp.DangerousGetHandle());
		}

		public static Size GetBitmapSize(SafeHandle hBmp)
		{
			BITMAP info = GetObject<BITMAP>(hBmp);
			return new Size(info.Width, info.Height);
		}

		#region Unchecked Methods
		private static bool IsPixelSizeValid(uint bitsPerPixel)
		{
			// Only the standard bit depths are accepted; anything else is rejected before GDI is
			// called.
			return (bitsPerPixel == 1 || bitsPerPixel == 4 || bitsPerPixel == 8 || bitsPerPixel == 16 || bitsPerPixel == 24 || bitsPerPixel == 32 || bitsPerPixel == 48 || bitsPerPixel == 64);
		}
		#endregion

		public static SafeHandle GetBitmapHandle(int width, int height, uint planes, uint bitsPerPixel)
		{
			if (!IsPixelSizeValid(bitsPerPixel))
				throw new ArgumentException("Invalid pixel size", "bitsPerPixel");

			IntPtr result = MustNotEqual<IntPtr>(CreateBitmap(width, height, planes, bitsPerPixel, IntPtr.Zero), IntPtr.Zero);
			// The returned handle owns the bitmap and deletes it.
			return new SafeBitmapHandle(result, true);
		}

		public static SafeHandle GetBitmapHandle(Size size, RGBQUAD[] colors, out IntPtr bits)
		{
			// Colors array cannot be null
			if (colors == null)
				throw new ArgumentNullException("colors");
			if (colors == null)
				throw new ArgumentException("Array is empty", "colors");

			// Create palette color array
			RGBQUAD[] palette = new RGBQUAD[256];

			// Add each color to the palette
			int itr = Math.Min(colors.Length, palette.Length);
			for (int i = 0; i < itr; i++)
				palette[i] = colors[i];

			// Bits per pixel are the smallest palette depth (1, 4 or 8) that holds the color count,
			// so 256 colors give 8 and 4 colors give 4.
			ushort pixelSize = (ushort)(colors.Length <= 2 ? 1 : colors.Length <= 16 ? 4 : 8);
			int strideWidth = GetStride(pixelSize, size.Width);

			var info = new BITMAPINFO
			{
				Size = Marshal.SizeOf(typeof(BITMAPINFO)),
				SizeImage = (uint)(strideWidth * size.Height),
				Width = size.Width,
				Height = size.Height,
				Planes = 1,
				BitCount = pixelSize,
				Compression = BI.RGB,
				XPelsPerMeter = 2834, // 72 DPI
				YPelsPerMeter = 2834, // 72 DPI
				ClrUsed = (uint)colors.Length,
				ClrImportant = (uint)colors.Length,
				Colors = palette,
			};

			SafeHandle hBmp;
			using (var hDC = GetDC())
			{
				// The screen DC is released once the section exists. bits points into memory owned
				// by the returned bitmap and is valid only until it is deleted.
				hBmp = CreateDIBSection(hDC, ref info, DIB_COLORS.RGB, out bits, (SafeHandle)null, 0u);
			}

			return hBmp;
		}
	}
}
