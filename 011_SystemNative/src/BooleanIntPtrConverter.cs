/*
 * Maps booleans to IntPtr as 1 or zero; any nonzero pointer reads back as true.
 */
namespace System.Native
{
	internal static class BooleanIntPtrConverter
	{
		public static IntPtr To(Boolean value)
		{
			return value ? (IntPtr)1 : IntPtr.Zero;
		}

		public static Boolean From(IntPtr value)
		{
			return value != IntPtr.Zero;
		}
	}
}
