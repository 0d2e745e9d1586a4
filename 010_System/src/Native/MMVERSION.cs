using System.Runtime.InteropServices;
using System.Native;

namespace System.Native
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct MMVERSION
	{
		private ushort _Data;
		private ushort _Reserved;
		/// <summary>
		/// The high byte is Major and the low byte Minor, so 0x0105 reads as 1.5.
		/// </summary>
		public byte Major { get { return Win32.HIBYTE(_Data); } }
		public byte Minor { get { return Win32.LOBYTE(_Data); } }

		/// <summary>mmsystem.h MMVERSION is a UINT whose low word holds major (high byte) and minor.</summary>
		public static implicit operator MMVERSION(uint value) { return new MMVERSION { _Data = (ushort)value }; }
	}
}
