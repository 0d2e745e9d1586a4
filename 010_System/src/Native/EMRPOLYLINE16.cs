/*
 * The 16-bit counterpart of EMRPOLYLINE: cpts counts POINTS entries, and apts marshals only one of
 * them.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRPOLYLINE16
	{
		public EMR emr;
		public RECT rclBounds;
		public int cpts;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public POINTS[] apts;
	}
}
