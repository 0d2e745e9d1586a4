/*
 * Region byte count and mode; RgnData marshals only the first of cbRgnData bytes.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
	public struct EMREXTSELECTCLIPRGN
	{
		public EMR emr;
		public int cbRgnData;
		public int iMode;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
		public byte[] RgnData;
	}
}
