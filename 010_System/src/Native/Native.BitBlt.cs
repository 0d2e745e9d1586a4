/*
 * Copies a rectangle of pixels between device contexts with BitBlt in two forms. The SafeHandle
 * overload rejects null or invalid handles and passes the native result to MustEqual with true.
 * The IntPtr overload does no checking and hands the raw success flag back to the caller.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native
{
	/// <summary>
	/// Win32 API wrappers for the following assemblies: gdi32.dll
	/// </summary>
	public static partial class Win32
	{
		#region Methods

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

			MustEqual (BitBlt_(GetHandleOrZero(hDestDC), destX, destY, width, height, GetHandleOrZero(hSrcDC), sourceX, sourceY, rasterOperation), true);
		}
		
		/// <summary>
		/// Nothing here validates the handles, so a false result is the caller's only sign of
		/// failure.
		/// </summary>
		public static bool BitBlt(IntPtr hDestDC, int destX, int destY, int width, int height, IntPtr hSrcDC, int sourceX, int sourceY, ROP rasterOperation)
		{
			return BitBlt_(hDestDC, destX, destY, width, height, hSrcDC, sourceX, sourceY, rasterOperation);
		}

		#endregion
	}
}
