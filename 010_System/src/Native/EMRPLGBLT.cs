/*
 * Header, bounds and exactly three inline destination points, then the source rectangle, transform
 * and background color, followed by separate usage, offset and size groups first for the source
 * bitmap and then for the mask.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRPLGBLT
	{
		public EMR emr;
		public RECT rclBounds;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
		public POINT[] aptlDest;
		public int xSrc, ySrc;
		public int cxSrc, cySrc;
		public XFORM xformSrc;
		public COLORREF crBkColorSrc;
		public int iUsageSrc;
		public int offBmiSrc, cbBmiSrc;
		public int offBitsSrc, cbBitsSrc;
		public int xMask, yMask;
		public int iUsageMask;
		public int offBmiMask, cbBmiMask;
		public int offBitsMask, cbBitsMask;
	}
}
