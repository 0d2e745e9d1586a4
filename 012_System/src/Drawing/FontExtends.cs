/*
 * Wraps the GDI font handle from Font.ToHfont in a SafeFontHandle.
 */
using System.Runtime.InteropServices;
using System.Native;

namespace System.Drawing
{
	internal static class FontExtends
	{
		public static SafeHandle ToSafeHfont(this Font source)
		{
			return new SafeFontHandle(source.ToHfont(), true);
		}
	}
}
