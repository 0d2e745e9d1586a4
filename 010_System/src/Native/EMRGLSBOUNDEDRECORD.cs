/*
 * Same as EMRGLSRECORD, with a bounding RECT inserted before the cbData byte count.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRGLSBOUNDEDRECORD
	{
		public EMR emr;
		public RECT rclBounds;
		public int cbData;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public byte[] Data;
	}
}
