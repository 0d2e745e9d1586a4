/*
 * Laid out like EMRFILLRGN plus a SIZE stroke; RgnData marshals one byte while cbRgnData gives the
 * real count.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMRFRAMERGN
	{
		public EMR emr;
		public RECT rclBounds;
		public int cbRgnData;
		public int ihBrush;
		public SIZE szlStroke;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public byte[] RgnData;
	}
}
