/*
 * Implicit numbering from zero gives each ENUM_n the value n, 0 through 9, as a ushort.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_MONITOR_USB_ENUM : ushort
    {
        ENUM_0,
        ENUM_1,
        ENUM_2,
        ENUM_3,
        ENUM_4,
        ENUM_5,
        ENUM_6,
        ENUM_7,
        ENUM_8,
        ENUM_9,
    }
}
