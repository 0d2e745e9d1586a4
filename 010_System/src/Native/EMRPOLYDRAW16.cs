/*
 * Same as EMRPOLYDRAW, but the points are 16-bit POINTS entries counted by cpts instead of POINT
 * entries.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRPOLYDRAW16
	{
        public EMR emr;
        public RECT rclBounds;
        public int cpts;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
        public POINTS[] apts;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
        public byte[] abTypes;
	}
}
