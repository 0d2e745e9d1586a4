/*
 * Header and byte count; when marshalled, Data holds only the first of cbData bytes.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRGDICOMMENT
	{
		public EMR emr;
		public int cbData;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public byte[] Data;
	}
}
