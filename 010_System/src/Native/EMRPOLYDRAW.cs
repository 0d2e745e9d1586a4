/*
 * Header, bounds and the cptl count, then one-element placeholders for the point array and for the
 * per-point type bytes.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRPOLYDRAW
	{
        public EMR emr;
        public RECT rclBounds;
        public int cptl;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
        public POINT[] aptl;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
        public byte[] abTypes;
	}
}
