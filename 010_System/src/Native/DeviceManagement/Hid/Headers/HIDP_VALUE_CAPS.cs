/*
 * Describes one value capability at fixed offsets. Bytes 0 to 15 match HIDP_BUTTON_CAPS. The bytes
 * from 16 on hold null support, bit size, report count, units, and logical and physical bounds,
 * and the usage union sits at 56.
 */
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Hid.Headers
{
    [StructLayout(LayoutKind.Explicit)]
    internal struct HIDP_VALUE_CAPS
    {
        [FieldOffset(0)] public HID_USAGE_PAGE UsagePage;
        [FieldOffset(2)] public byte ReportID;
        [FieldOffset(3), MarshalAs(UnmanagedType.U1)] public bool IsAlias;
        [FieldOffset(4)] public UInt16 BitField;
        [FieldOffset(6)] public UInt16 LinkCollection;
        [FieldOffset(8)] public UInt16 LinkUsage;
        [FieldOffset(10)] public HID_USAGE_PAGE LinkUsagePage;
        [FieldOffset(12), MarshalAs(UnmanagedType.U1)] public bool IsRange;
        [FieldOffset(13), MarshalAs(UnmanagedType.U1)] public bool IsStringRange;
        [FieldOffset(14), MarshalAs(UnmanagedType.U1)] public bool IsDesignatorRange;
        [FieldOffset(15), MarshalAs(UnmanagedType.U1)] public bool IsAbsolute;
        /// <summary>
        /// U1 stores HasNull as one byte. The reserved byte after it keeps BitSize at offset 18.
        /// </summary>
        [FieldOffset(16), MarshalAs(UnmanagedType.U1)] public bool HasNull;
        [FieldOffset(17)] private byte Reserved;
        [FieldOffset(18)] public UInt16 BitSize;
        [FieldOffset(20)] public UInt16 ReportCount;
        /// <summary>
        /// These five reserved ushorts fill offsets 22 to 31 so that UnitsExp lands on 32. Removing
        /// any of them moves every later offset.
        /// </summary>
        [FieldOffset(22)] private UInt16 Reserved2_1;
        [FieldOffset(24)] private UInt16 Reserved2_2;
        [FieldOffset(26)] private UInt16 Reserved2_3;
        [FieldOffset(28)] private UInt16 Reserved2_4;
        [FieldOffset(30)] private UInt16 Reserved2_5;
        [FieldOffset(32)] public UInt32 UnitsExp;
        [FieldOffset(36)] public UInt32 Units;
        /// <summary>
        /// The bounds are signed Int32, so negative minimums such as -127 are kept as they are.
        /// </summary>
        [FieldOffset(40)] public Int32  LogicalMin;
        [FieldOffset(44)] public Int32  LogicalMax;
        [FieldOffset(48)] public Int32  PhysicalMin;
        [FieldOffset(52)] public Int32  PhysicalMax;
        /// <summary>
        /// Range and NotRange overlay the same 16 bytes. Which view holds valid data depends on
        /// IsRange.
        /// </summary>
        [FieldOffset(56)] public HIDP_USAGE_RANGE Range;            // If IsRange is true:
        [FieldOffset(56)] public HIDP_SINGLE_USAGE NotRange;        // If IsRange is false:
    }
}
