/*
 * Byte tags for global descriptor items. The values run without gaps from UsagePage at 0 to Pop at
 * 0xB.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HIDP_GLOBAL_ITEM_TYPE : byte
    {
        UsagePage = 0x0,
        LogicalMinimum = 0x1,
        LogicalMaximum = 0x2,
        PhysicalMinimum = 0x3,
        PhysicalMaximum = 0x4,
        UnitExponent = 0x5,
        Unit = 0x6,
        ReportSize = 0x7,
        ReportId = 0x8,
        ReportCount = 0x9,
        Push = 0xa,
        Pop = 0xb
    }
}
