/*
 * Creates managed bitmaps by building a DIB section, from either a pixel format or a color
 * palette, and converting it with GetBitmap. Also makes a device-compatible bitmap returned as an
 * owned handle.
 */
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

namespace System.Native
{
	public static partial class Win32
	{
		public static Bitmap CreateBitmap(Size size, PixelFormat format)
		{
			IntPtr bits;
			// GetBitmap goes through Image.FromHbitmap, which copies the pixels, so the native
			// section can be disposed when the using block ends.
			using (var hBitmap = GetBitmapHandle(size, format, out bits))
				return GetBitmap(hBitmap);
		}

		public static Bitmap CreateBitmap(Size size, Color[] colors)
		{
			if (colors == null)
				throw new ArgumentNullException("colors");
			
			// Each Color becomes one palette entry, and the palette length later sets the bit
			// depth in GetBitmapHandle.
			var quads = new RGBQUAD[colors.Length];
			for (int i = 0; i < colors.Length; i++)
				quads[i] = (RGBQUAD)colors[i];
			
			IntPtr bits;
			using (var hBitmap = GetBitmapHandle(size, quads, out bits))
				return GetBitmap(hBitmap);
		}

		public static SafeHandle CreateCompatibleBitmap(SafeHandle hDC, int width, int height)
		{
			if (hDC == null)
				throw new ArgumentNullException("hDC");
			if (hDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hDC");
			
			// A zero handle means failure and is routed to MustNotEqual.
			var handle = MustNotEqual(CreateCompatibleBitmap(GetHandleOrZero(hDC), width, height), IntPtr.Zero);
			return new SafeBitmapHandle(handle, true);
		}
	}
}
