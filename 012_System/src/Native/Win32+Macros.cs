/*
 * Packs and unpacks bytes, words and double words the way Win32 message parameters lay them out.
 * Getters shift and then mask, so only the field itself remains. MAKE helpers put low in the lower
 * bits and high shifted above it.
 */
namespace System.Native
{
	public static partial class Win32
	{
		public static short GET_X_LPARAM(IntPtr lParam)
		{
			// The cast from ushort to short restores the sign, so a low word of 0xFFFF gives X =
			// -1.
			return (short)LOWORD(unchecked((uint)lParam.ToInt64()));
		}

		public static short GET_Y_LPARAM(IntPtr lParam)
		{
			return (short)HIWORD(unchecked((uint)lParam.ToInt64()));
		}

		public static byte HIBYTE(ushort value)
		{
			return (byte)((value >> 8) & 0xFF);
		}

		public static ushort HIWORD(uint value)
		{
			return (ushort)(((value >> 16) & 0xFFFF));
		}

		public static ushort HIWORD(int value)
		{
			return (ushort)(((value >> 16) & 0xFFFF));
		}

		public static ushort HIWORD(IntPtr value)
		{
			return HIWORD((uint)(int)value);
		}

		public static uint HIDWORD(ulong value)
		{
			return (uint)((value >> 32) & (uint.MaxValue));
		}

		public static uint HIDWORD(long value)
		{
			// A negative long shifts arithmetically, and the mask keeps only the upper 32 bits, so
			// -1 gives 0xFFFFFFFF.
			return (uint)((value >> 32) & (uint.MaxValue));
		}

		public static byte LOBYTE(ushort value)
		{
			return (byte)((value) & 0xFF);
		}

		public static byte LOBYTE(short value)
		{
			return (byte)((value) & 0xFF);
		}

		public static ushort LOWORD(uint value)
		{
			return (ushort)((value) & 0xFFFF);
		}

		public static ushort LOWORD(int value)
		{
			return (ushort)((value) & 0xFFFF);
		}

		public static ushort LOWORD(IntPtr value)
		{
			return LOWORD((uint)(int)value);
		}

		public static uint LODWORD(ulong value)
		{
			return (uint)((value) & uint.MaxValue);
		}

		public static uint LODWORD(long value)
		{
			return (uint)((value) & (uint.MaxValue));
		}

		public static uint MAKELONG(ushort low, ushort high)
		{
			return MAKEDWORD(low, high);
		}

		public static IntPtr MAKELPARAM(ushort low, ushort high)
		{
			return new IntPtr(MAKEDWORD(low, high));
		}

		public static IntPtr MAKELRESULT(ushort low, ushort high)
		{
			return new IntPtr(MAKEDWORD(low, high));
		}

		public static ushort MAKEWORD(byte low, byte high)
		{
			// The bytes become int before the shift, so MAKEWORD(0x34, 0x12) gives 0x1234.
			return (ushort)(low + (high << 8));
		}

		public static uint MAKEDWORD(ushort low, ushort high)
		{
			return (uint)(low + (high << 16));
		}

		public static ulong MAKEQWORD(uint low, uint high)
		{
			// high is widened to ulong first, because a uint shifted by 32 would not shift at all.
			return low + ((ulong)high << 32);
		}

		public static IntPtr MAKEWPARAM(ushort low, ushort high)
		{
			return new IntPtr(MAKEDWORD(low, high));
		}
	}
}
