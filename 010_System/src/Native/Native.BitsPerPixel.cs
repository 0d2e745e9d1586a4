/*
 * Derives per-pixel and per-row byte counts from a GDI+ PixelFormat value.
 */
using System.Runtime.ConstrainedExecution;
using System.Drawing.Imaging;

namespace System.Native
{
	public static partial class Win32
	{
		#region Methods

		public static int GetBytesPerPixel(this PixelFormat pixelFormat)
		{
			// The shift by 11 reads the bit-depth field in bits 8–15 and divides it by 8, so
			// Format32bppArgb (0x26200A) gives 4 and Format24bppRgb gives 3.
			return (int)pixelFormat >> 11 & 31;
		}
		
		public static int GetBytesPerRow(PixelFormat pixelFormat, int width)
		{
			return GetStride(pixelFormat, width);
		}
		
		#endregion
	}
}
