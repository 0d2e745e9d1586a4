/*
 * nPolys counts entries in aPolyCounts and cptl counts points in aptl; each array marshals only
 * its first element.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRPOLYPOLYLINE
	{
		public EMR emr;
		public RECT rclBounds;
		public int nPolys;
		public int cptl;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public int[] aPolyCounts;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public POINT[] aptl;
	}
}
