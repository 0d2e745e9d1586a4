/*
 * Header, bounds and the cptl point count; aptl marshals only the first point.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRPOLYLINE
	{
		public EMR emr;
		public RECT rclBounds;
		public int cptl;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public POINT[] aptl;
	}
}
