/*
 * Header and cbData; the one-byte Data array marks where the variable payload begins.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRGLSRECORD
	{
		public EMR emr;
		public int cbData;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public byte[] Data;
	}
}
