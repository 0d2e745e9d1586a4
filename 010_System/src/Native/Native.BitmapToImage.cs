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
		/// Converts a bitmap handle into an <see cref="Image"/>
		/// </summary>
		public static Bitmap GetBitmap(IntPtr hBmp)
		{
			// Image.FromHbitmap makes a copy, so the caller still owns hBmp.
			return Image.FromHbitmap(hBmp);
		}
		
		/// <summary>
		/// Converts a bitmap handle into an <see cref="Bitmap"/>
		/// </summary>
		public static Bitmap GetBitmap(SafeHandle hBmp)
		{
			if (hBmp == null)
				throw new ArgumentNullException("hBmp");
			if (hBmp.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hBmp");
			
			return GetBitmap(hBmp.DangerousGetHandle());
		}
	}
}
