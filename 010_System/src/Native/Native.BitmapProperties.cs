/*
 * Builds and inspects GDI bitmap handles: device-dependent bitmaps, DIB sections made from a
 * palette or a pixel format, and owned copies of a Bitmap. It also builds BITMAPINFOHEADER values
 * for uncompressed RGB layouts. The header builders all funnel into the width, height and
 * bit-count overload, which checks the bit depth and sizes the pixel data from GetStride. The DIB
 * section overloads pass a header or a full BITMAPINFO to CreateDIBSection, using a device context
 * that lives only for that call.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Drawing.Imaging;
using System.Drawing;

namespace System.Native
{
	public static partial class Win32
	{
		/// <summary>
		/// Reads the BITMAP description of a bitmap handle, such as its width, height and bit
		/// depth.
		/// </summary>
		public static BITMAP GetBITMAP(SafeHandle hBmp)
		{
			if (hBmp == null)
				throw new ArgumentNullException("hBmp");
			if (hBmp.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hBmp");
			
			return GetObject<BITMAP>(hBmp);
		}
		
		public static SafeHandle GetBitmapHandle(int width, int height, uint planes, uint bitsPerPixel)
		{
			if (!IsPixelSizeValid(bitsPerPixel))
				throw new ArgumentException("Invalid pixel size", "bitsPerPixel");

			// A zero bits pointer leaves the pixel contents undefined, and a zero handle means
			// failure and is routed to MustNotEqual.
			var handle = MustNotEqual(CreateBitmap (width, height, planes, bitsPerPixel, IntPtr.Zero), IntPtr.Zero);
			return new SafeBitmapHandle(handle, true);
		}
		
		public static SafeHandle GetBitmapHandle(Size size, RGBQUAD[] colors, out IntPtr bits)
		{
			if (colors == null)
				throw new ArgumentNullException("colors");
			
			// The palette always has 256 entries; colors past 256 are dropped, and unused slots
			// keep their zero default.
			var tmpColors = new RGBQUAD[256];
			int n = Math.Min(colors.Length, tmpColors.Length);
			for (int i = 0; i < n; i++)
				tmpColors[i] = colors[i];
			
			// Bit depth is the base-2 logarithm of the color count, so 256 colors give 8 bits and 16
			// colors give 4.
			ushort bitsPerPixel = (ushort)Math.Round(Math.Log(colors.Length, 2));
			int stride = GetStride((int)bitsPerPixel, size.Width);
			
			// 2834 pixels per meter is about 72 dots per inch (2834 × 0.0254 ≈ 72).
			var bmi = new BITMAPINFO
			{
				Size = Marshal.SizeOf(typeof(BITMAPINFOHEADER)),
				SizeImage = (uint)(stride * size.Height),
				Width = size.Width,
				Height = size.Height,
				Planes = 1,
				BitCount = bitsPerPixel,
				Compression = BI.RGB,
				XPelsPerMeter = 2834,
				YPelsPerMeter = 2834,
				ClrUsed = (uint)colors.Length,
				ClrImportant = (uint)colors.Length,
				Colors = tmpColors
			};
			
			// The returned section handle outlives the device context, which is released when the
			// using block ends.
			using (var hDC = GetDC())
				return CreateDIBSection(hDC, ref bmi, DIB_COLORS.RGB, out bits, null, 0);
		}
		
		public static SafeHandle GetBitmapHandle(Size size, PixelFormat format, out IntPtr bits)
		{
			var bitsInfo = GetBitmapInfoHeader(size.Width, size.Height, format);
			using (var hDC = GetDC())
				return CreateDIBSection (hDC, ref bitsInfo, DIB_COLORS.RGB, out bits, null, 0);
		}
		
		/// <summary>
		/// Returns a dup handle
		/// </summary>
		public static SafeHandle GetBitmapHandle(Bitmap bitmap)
		{
			if (bitmap == null)
				throw new ArgumentNullException("bitmap");
			
			// GetHbitmap creates a separate GDI bitmap, so the returned handle owns a copy that
			// must be disposed apart from the Bitmap.
			var handle = bitmap.GetHbitmap();
			return new SafeBitmapHandle(handle, true);
		}
		
		public static BITMAPINFOHEADER GetBitmapInfoHeader(Size size, PixelFormat pixelFormat)
		{
			return GetBitmapInfoHeader (size.Width, size.Height, (ushort)GetPixelFormatSize (pixelFormat));
		}
		
		public static BITMAPINFOHEADER GetBitmapInfoHeader(int width, int height, PixelFormat pixelFormat)
		{
			return GetBitmapInfoHeader (width, height, (ushort)GetPixelFormatSize (pixelFormat));
		}
		
		public static BITMAPINFOHEADER GetBitmapInfoHeader(int width, int height, ushort bitsPerPixel)
		{
			if (!IsPixelSizeValid(bitsPerPixel))
				throw new ArgumentException("Invalid pixel size", "bitsPerPixel");
			
			int stride = GetStride((int)bitsPerPixel, width);

			// SizeImage uses the absolute height because a negative height marks a top-down bitmap
			// with the same number of rows.
			return new BITMAPINFOHEADER
			{
				biSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(BITMAPINFOHEADER)),
				SizeImage = (uint)(stride * Math.Abs(height)),
				biBitCount = bitsPerPixel,
				ClrUsed = 0,
				ClrImportant = 0,
				biCompression = BI.RGB,
				biHeight = height,
				biWidth = width,
				biPlanes = 1,
				XPelsPerMeter = 2834,
				YPelsPerMeter = 2834
			};
		}

		/// <summary>
		/// Reduces the BITMAP description of the handle to its width and height.
		/// </summary>
		public static Size GetBitmapSize(SafeHandle hBmp)
		{
			var temp = GetObject<BITMAP>(hBmp);
			return new Size (temp.bmWidth, temp.bmHeight);
		}
	}
}
