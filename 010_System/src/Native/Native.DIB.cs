/*
 * Reads palette entries and pixel data back from GDI bitmaps. GetDIBColorTable fetches RGBQUAD
 * entries from the bitmap selected into a device context and converts them to Colors. The
 * GetDIBits overloads size a byte buffer from the header's width, bit depth and row count, fill it
 * through the native call, and return it. The SafeHandle overloads check both handles, and the
 * overloads without a row count read every row.
 */
using System.Runtime.InteropServices;
using System.Drawing;

namespace System.Native
{
	/// <summary>
	/// Win32 API wrappers for the following assemblies: gdi32.dll
	/// </summary>
	public static partial class Win32
	{
		#region Methods

		/// <summary>
		/// count must be at least 1, and startIndex picks the first palette entry to read.
		/// </summary>
		public static Color[] GetDIBColorTable(SafeHandle hDC, uint startIndex, uint count)
		{
			if (hDC == null)
				throw new ArgumentNullException("hDC");
			if (hDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hDC");
			if (count == 0)
				throw new ArgumentOutOfRangeException("count", "Value must be greater than 0");
			
			RGBQUAD[] result = GetDIBColorTableInternal(hDC, startIndex, count);
			var colors = new Color[result.Length];
			for (int i = 0; i < result.Length; i++)
				colors[i] = (Color)result[i];
			
			return colors;
		}

		private static RGBQUAD[] GetDIBColorTableInternal(SafeHandle hDC, uint startIndex, uint count)
		{
			if (hDC == null)
				throw new ArgumentNullException("hDC");
			if (hDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hDC");
			if (count == 0)
				throw new ArgumentOutOfRangeException("count", "Value must be greater than 0");
			
			var colors = new RGBQUAD[count];
			// The native call returns the number of entries read, or 0 on failure; entries past
			// that number keep their zero default.
			MustNotEqual(GetDIBColorTable (GetHandleOrZero(hDC), startIndex, count, colors), 0);
			return colors;
		}
		
		public static byte[] GetDIBits(IntPtr hDC, IntPtr hBmp, int uStartScan, int cScanLines, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
		{
			// Each row is padded to a 4-byte boundary, e.g. width 10 at 24 bits gives
			// (240+31)/32*4 = 32 bytes; cScanLines rows are copied.
			uint sz = (uint)(((lpbmi.biWidth * lpbmi.biBitCount + 31) / 32 * 4) * cScanLines);
			// The buffer follows the header's format, so the header decides the layout of the
			// returned bytes.
			var bytes = new byte[sz];

			// The native result is the number of rows copied, and a result of zero or less is
			// routed to MustBeGreaterThan.
			MustBeGreaterThan(GetDIBits_ (hDC, hBmp, uStartScan, cScanLines, bytes, ref lpbmi, uUsage), 0);
			return bytes;
		}

		public static byte[] GetDIBits(SafeHandle hDC, SafeHandle hBmp, int uStartScan, int cScanLines, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
		{
			if (hDC == null)
				throw new ArgumentNullException("hDC");
			if (hDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hDC");
			if (hBmp == null)
				throw new ArgumentNullException("hBmp");
			if (hBmp.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hBmp");

			return GetDIBits(hDC.DangerousGetHandle(), hBmp.DangerousGetHandle(), uStartScan, cScanLines, ref lpbmi, uUsage);
		}
		
		public static byte[] GetDIBits(IntPtr hDC, IntPtr hBmp, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
		{
			// A negative height marks a top-down layout, so the absolute value is the row count; a
			// height of -100 reads 100 rows.
			int cScanLines = Math.Abs(lpbmi.biHeight);
			return GetDIBits (hDC, hBmp, 0, cScanLines, ref lpbmi, uUsage);
		}

		public static byte[] GetDIBits(SafeHandle hDC, SafeHandle hBmp, ref BITMAPINFOHEADER lpbmi, DIB_COLORS uUsage)
		{
			if (hDC == null)
				throw new ArgumentNullException("hDC");
			if (hDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hDC");
			if (hBmp == null)
				throw new ArgumentNullException("hBmp");
			if (hBmp.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hBmp");
				
			return GetDIBits (hDC.DangerousGetHandle(), hBmp.DangerousGetHandle(), ref lpbmi, uUsage);
		}

		#endregion
	}
}
