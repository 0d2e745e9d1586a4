/*
 * Converts a bool to a native pointer value (1 or zero) and back; any non-zero pointer reads as
 * true.
 */
namespace System.Native
{
	internal static class BooleanIntPtrConverter
	{
		public static IntPtr To(this bool value)
		{
			return value ? new IntPtr(1) : IntPtr.Zero;
		}

		public static bool From(this IntPtr value)
		{
			return value != IntPtr.Zero;
		}
	}
}
