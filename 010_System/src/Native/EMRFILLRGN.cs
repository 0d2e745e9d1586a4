/*
 * Header, bounds, region size and brush index; the one-element RgnData stands for cbRgnData bytes.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRFILLRGN
	{
		public EMR emr;
		public RECT rclBounds;
		public int cbRgnData;
		public int ihBrush;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public byte[] RgnData;
	}
}
