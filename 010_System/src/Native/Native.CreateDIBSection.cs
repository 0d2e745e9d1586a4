/*
 * Packs ARGB components into an int and wraps CreateDIBSection for both a bare BITMAPINFOHEADER
 * and a full BITMAPINFO with a color table. Each overload treats a zero bitmap handle or a zero
 * pixel pointer as failure, and otherwise returns the section as an owned SafeBitmapHandle.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Drawing.Imaging;

namespace System.Native
{
	/// <summary>
	/// Win32 API wrappers for the following assemblies: gdi32.dll
	/// </summary>
	public static partial class Win32
	{
		public static int GetArgb(byte a, byte r, byte g, byte b)
		{
			// The components are packed by RGBQUAD.ToArgb, and the result is cast to int.
			var rgb = new RGBQUAD(a, r, g, b);

			return (int)rgb.ToArgb();
		}

		public static SafeHandle CreateDIBSection(SafeHandle hDC, ref BITMAPINFOHEADER bmi, DIB_COLORS usage, out IntPtr hDibPixels, SafeHandle hSection, uint offset)
		{
			IntPtr dib = MustNotEqual(CreateDIBSection (GetHandleOrZero (hDC), ref bmi, usage, out hDibPixels, GetHandleOrZero (hSection), offset), IntPtr.Zero);
			// A Win32Exception built without arguments takes its error code from the last Win32
			// error.
			if (hDibPixels == IntPtr.Zero)
				throw new Win32Exception();
			
			return new SafeBitmapHandle(dib, true);
		}
		
		/// <summary>
		/// Callers here pass null for the section and 0 for the offset, so the system allocates the
		/// pixel memory itself.
		/// </summary>
		public static SafeHandle CreateDIBSection(SafeHandle hDC, ref BITMAPINFO bmi, DIB_COLORS usage, out IntPtr hDibPixels, SafeHandle hSection, uint offset)
		{
			if (hDC == null)
				throw new ArgumentNullException("hDC");
			if (hDC.IsInvalid)
				throw new ArgumentException("Handle is invalid", "hDC");
			
			IntPtr dib = MustNotEqual(CreateDIBSection (GetHandleOrZero (hDC), ref bmi, usage, out hDibPixels, GetHandleOrZero (hSection), offset), IntPtr.Zero);
			if (hDibPixels == IntPtr.Zero)
				throw new Win32Exception();
			
			return new SafeBitmapHandle(dib, true);
		}
	}
}
