/*
 * Like EMREXTTEXTOUTA, but adds cStrings and an EMRTEXT array of which only the first element is
 * marshalled.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
    public struct EMRPOLYTEXTOUTA
    {
		public EMR emr;
		public RECT rclBounds;
		public int iGraphicsMode;
		public float exScale;
		public float eyScale;
		public int cStrings;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public EMRTEXT[] aemrtext;
    }
}
