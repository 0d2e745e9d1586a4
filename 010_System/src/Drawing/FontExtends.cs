/*
 * Wraps the handle from Font.ToHfont in a SafeFontHandle and returns it as a SafeHandle.
 */
using System.Drawing;
using System.Native;
using System.Runtime.InteropServices;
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
