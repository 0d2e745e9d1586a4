/*
 * Converts between Color and Win32 color values carried in IntPtr, using ColorTranslator and
 * Win32.IntPtrToInt32.
 */
using System.Drawing;

namespace System.Native
{
	internal static class ColorIntPtrConverter
	{
		public static Color FromWin32(IntPtr intPtr)
		{
			return ColorTranslator.FromWin32(Win32.IntPtrToInt32(intPtr));
		}

		public static IntPtr ToWin32(Color value)
		{
			return (IntPtr)ColorTranslator.ToWin32(value);
		}
	}
}
