/*
 * Alpha-blends one device context onto another with the msimg32 AlphaBlend call. The Graphics
 * overload gets device contexts for a Graphics target and for a Graphics opened on the source
 * image. It then builds a BLENDFUNCTION from the caller's transparency and hands everything to the
 * SafeHandle overload, which checks both handles and passes the native result to MustEqual.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace System.Native
{
	/// <summary>
	/// Win32 API wrappers for the following assemblies: msimg32.dll
	/// </summary>
	public static partial class Win32
	{
		#region Methods

		/// <summary>
		/// When the destination and source sizes differ, the native call stretches the source to
		/// fit the destination.
		/// </summary>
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
			
			MustEqual (AlphaBlend (GetHandleOrZero(hDestDC), xDest, yDest, wDest, hDest,
			                       GetHandleOrZero(hSrcDC), xSrc, ySrc, wSrc, hSrc,
			                       ftn), true);
		}
		
		/// <summary>
		/// The image is drawn at its own size, so nothing is stretched; transparency becomes the
		/// source constant alpha, where 255 leaves the source opaque and 0 makes it invisible.
		/// </summary>
		public static void AlphaBlend(Graphics hDest, Point destPosition, Image source, byte transparency)
		{
			if (hDest == null)
				throw new ArgumentNullException("hDest");
			if (source == null)
				throw new ArgumentNullException("source");
			
			// The using blocks dispose in reverse order, so both device contexts are released
			// before the Graphics on the image.
			using (var src = Graphics.FromImage(source))
			using (var hDestDC = GetDC(hDest))
			using (var hSrcDC = GetDC(src))
			{
				var blendFunc = new BLENDFUNCTION
				{
					AlphaFormat = AC.SRC_OVER,
					BlendFlags = 0,
					BlendOp     = AC.SRC_OVER,
					SourceConstantAlpha = transparency
				};
				
				AlphaBlend(hDestDC, destPosition.X, destPosition.Y,
				           source.Width, source.Height,
				           hSrcDC, 0, 0,
				           source.Width, source.Height,
				           blendFunc);
			}
		}

		#endregion
	}
}
