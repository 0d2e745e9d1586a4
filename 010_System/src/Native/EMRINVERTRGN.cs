/*
 * Header, bounds and region byte count, with no brush index unlike EMRFILLRGN; RgnData marshals
 * one byte.
 */
using System.Runtime.InteropServices;
namespace System.Native
{
    public struct EMRINVERTRGN
    {
	    public EMR emr;
	    public RECT rclBounds;
	    public int cbRgnData;
	    [MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
	    public byte[] RgnData;
    }
}
