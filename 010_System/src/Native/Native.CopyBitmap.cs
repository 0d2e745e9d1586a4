/*
 * Copies bitmaps in two ways. One fills a new managed Bitmap by locking both bitmaps and copying
 * their pixel memory. The other draws a selected GDI copy of the source onto a new DIB section
 * with BitBlt. CopyBitmapData copies row by row between two locked BitmapData of the same format,
 * limited to the smaller size in each direction. Resources are released in reverse order of
 * acquisition, and a newly created result is disposed before any exception is rethrown.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Drawing.Imaging;
using System.Drawing;

namespace System.Native
{
	public static partial class Win32
	{
		/// <summary>
		/// A clone of an .NET System.Drawing.Bitmap
		/// </summary>
		public static Bitmap CopyBitmap(Bitmap bitmap, PixelFormat pixelFormat)
		{
			if (bitmap == null)
				throw new ArgumentNullException("bitmap");
			
			var result = new Bitmap(bitmap.Width, bitmap.Height, pixelFormat);
			try
			{
				// Both locks use the requested format, so GDI+ converts the source pixels into
				// that format as they are read.
				BitmapData bmpDestin = result.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, pixelFormat);
				try
				{
					BitmapData bmpSource = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadOnly, pixelFormat);
					try
					{
						// The whole image moves as one contiguous block of row bytes times height.
						MarshalIntPtr.Write(bmpSource.Scan0, bmpDestin.Scan0, GetBytesPerRow(pixelFormat, bmpSource.Width) * bmpSource.Height);
					}
					finally
					{
						bitmap.UnlockBits(bmpSource);
					}
				}
				finally
				{
					result.UnlockBits(bmpDestin);
				}
			}
			catch
			{
				// The result is disposed so that a failed copy leaves no bitmap behind before the
				// exception continues.
				result.Dispose();
				throw;
			}
			
			return result;
		}

		/// <summary>
		/// A clone of an .NET System.Drawing.Bitmap
		/// </summary>
		public static SafeHandle CopyBitmap(Bitmap bitmap, Rectangle rectangle, PixelFormat format, out IntPtr bits)
		{
			if (bitmap == null)
				throw new ArgumentNullException("bitmap");
			
			
			// The DIB section is sized to the rectangle, not to the whole bitmap.
			int height = rectangle.Height;
			var bitsInfo = GetBitmapInfoHeader (rectangle.Width, height, format);
			SafeHandle handle = null;
			
			try
			{
				// Create handle
				using (var hDC = GetDC())  // Get device context
				using (var hMemDC = CreateCompatibleDC(hDC))  // Source HDC
				using (var hBitmap = GetBitmapHandle(bitmap))
				using (SafeHandle SaveBitmap = SelectObject (hMemDC, hBitmap))
				using (var hDestDC = CreateCompatibleDC(hDC))
				{
					// The pixel memory returned in bits belongs to the section and stays valid
					// until the returned handle is disposed.
					handle = CreateDIBSection (hDC, ref bitsInfo, DIB_COLORS.RGB, out bits, null, 0);
					using (SafeHandle SaveBitmap2 = SelectObject (hDestDC, handle))
					{
						// Copy rectangle
						BitBlt (hDestDC, 0, 0, rectangle.Width, rectangle.Height, hMemDC, rectangle.X, rectangle.Y, ROP.SRCCOPY);

						// The previously selected bitmaps are put back before the device contexts
						// are deleted, so neither the section nor the temporary copy is still
						// selected when it is returned or released.
						SelectObject(hDestDC, SaveBitmap2);
					}
					SelectObject(hMemDC, SaveBitmap);
				}
			}
			catch
			{
				if (handle != null)
					handle.Dispose();
				
				throw;
			}
			
			return handle;
		}

		/// <summary>
		/// A clone of an .NET System.Drawing.Bitmap
		/// </summary>
		public static SafeHandle CopyBitmap(Bitmap bitmap, PixelFormat format, out IntPtr bits)
		{
			if (bitmap == null)
				throw new ArgumentNullException("bitmap");
			
			// The rectangle covers the whole bitmap, so the section is the same size as the
			// source.
			return CopyBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height), format, out bits);
		}
		
		/// <summary>
		/// Copies the pixel rows of one bitmap data into another
		/// </summary>
		public static void CopyBitmapData(BitmapData source, BitmapData target)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			if (target == null)
				throw new ArgumentNullException("target");
			if (source.PixelFormat != target.PixelFormat)
				throw new ArgumentOutOfRangeException("target", "Invalid pixel format");
			
			// The buffer holds the pixel bytes of one row common to both; each bitmap is indexed with its own stride.
			var data = new byte[GetBytesPerRow(source.PixelFormat, Math.Min(source.Width, target.Width))];
			// Source 100×50 and target 80×60 copy 50 rows of 80 pixels each.
			int rows = Math.Min(source.Height, target.Height);
			for (int i = 0; i < rows; i++)
			{
				// Each row address is Scan0 plus the row index times that bitmap's own stride,
				// which also handles a negative stride.
				Marshal.Copy(Add(source.Scan0, i * source.Stride), data, 0, data.Length);
				Marshal.Copy(data, 0, Add(target.Scan0, i * target.Stride), data.Length);
			}
		}
	}
}
