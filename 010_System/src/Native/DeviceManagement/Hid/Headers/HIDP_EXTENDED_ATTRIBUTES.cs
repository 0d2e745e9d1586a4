/*
 * Extended attributes: a count of global unknown items, a native pointer to them, and an inline
 * array of exactly 100 unknown tokens.
 */
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Hid.Headers
{
    internal struct HIDP_EXTENDED_ATTRIBUTES
    {
        public byte NumGlobalUnknowns;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)] public byte[] Reserved;
        public IntPtr GlobalUnknowns;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]  public HIDP_UNKNOWN_TOKEN[] Data;
    }
}
