/*
 * Same layout as EMRPOLYPOLYLINE with POINTS instead of POINT; aPolyCounts stays int, and both
 * arrays marshal one element.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRPOLYPOLYLINE16
	{
		public EMR emr;
		public RECT rclBounds;
		public int nPolys;
		public int cpts;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public int[] aPolyCounts;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public POINTS[] apts;
	}
}
