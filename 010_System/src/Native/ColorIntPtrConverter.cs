/*
 * Converts between Color and a Win32 color value held in an IntPtr, using ColorTranslator, with
 * Win32.IntPtrToInt32 narrowing the pointer on the way in.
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
			return new IntPtr(ColorTranslator.ToWin32(value));
		}
	}
}
