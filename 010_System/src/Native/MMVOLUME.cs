/*
 * Packs the left and right volume into one 32-bit value, left in the low word and right in the
 * high word.
 */
using System.Runtime.InteropServices;
using System.Native;

namespace System.Native
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct MMVOLUME	// Really a uint
	{
		private uint _Data;
		/// <summary>
		/// Setting one channel rebuilds the whole value from the new word and the other channel's
		/// current word.
		/// </summary>
		public ushort Left { get { return Win32.LOWORD(_Data); } set { _Data = Win32.MAKEDWORD(value, Right); } }
		public ushort Right { get { return Win32.HIWORD(_Data); } set { _Data = Win32.MAKEDWORD(Left, value); } }

		// to help with marshalling the structure
		public static explicit operator uint(MMVOLUME value) { return value._Data; }
		public static explicit operator MMVOLUME(uint value) { return new MMVOLUME { _Data = value }; }
	}
}
