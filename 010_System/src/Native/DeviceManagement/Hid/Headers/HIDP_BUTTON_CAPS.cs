/*
 * Describes one button capability at fixed byte offsets. The common header fills bytes 0 to 15, a
 * reserved block fills 16 to 55, and a usage union sits at 56.
 */
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Hid.Headers
{
    [StructLayout(LayoutKind.Explicit)]
    internal struct HIDP_BUTTON_CAPS
    {
        [FieldOffset(0)] public HID_USAGE_PAGE UsagePage;
        [FieldOffset(2)] public Byte ReportID;
        /// <summary>
        /// U1 marshals each flag as a single byte, so the four flags at offsets 12 to 15 each fit a
        /// one-byte slot.
        /// </summary>
        [FieldOffset(3), MarshalAs(UnmanagedType.U1)] public Boolean IsAlias;
        [FieldOffset(4)] public UInt16 BitField;
        [FieldOffset(6)] public UInt16 LinkCollection;
        [FieldOffset(8)] public UInt16 LinkUsage;
        [FieldOffset(10)] public HID_USAGE_PAGE LinkUsagePage;
        [FieldOffset(12), MarshalAs(UnmanagedType.U1)] public Boolean IsRange;
        [FieldOffset(13), MarshalAs(UnmanagedType.U1)] public Boolean IsStringRange;
        [FieldOffset(14), MarshalAs(UnmanagedType.U1)] public Boolean IsDesignatorRange;
        [FieldOffset(15), MarshalAs(UnmanagedType.U1)] public Boolean IsAbsolute;
        /// <summary>
        /// Ten 4-byte entries span offsets 16 to 55, so the union below starts at 56.
        /// </summary>
        [FieldOffset(16), MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] private UInt32[] Reserved;
        [FieldOffset(56)] public HIDP_USAGE_RANGE Range;            // If IsRange is true:
        [FieldOffset(56)] public HIDP_SINGLE_USAGE NotRange;        // If IsRange is false:
    }
}
