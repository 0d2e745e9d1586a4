/*
 * A length plus a fixed 4096-byte inline buffer of report descriptor bytes.
 */
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Hid.Headers
{
    internal struct HID_RAW_REPORT_DESCRIPTOR
    {
        public int Length;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)] public byte[] Value;
    }
}
