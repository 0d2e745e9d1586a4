/*
 * Usage IDs of the HID Generic Device Controls page as ushort values; each member is set
 * explicitly, and 0x01 through 0x1F have no name.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_GENERIC_DEVICE : ushort
    {
        UNIDENTIFIED = 0x00,
        BATTERY_STRENGTH = 0x20,
        WIRELESS_CHANNEL = 0x21,
        WIRELESS_ID = 0x22,
        DISCOVER_WIRELESS_CONTROL = 0x23,
        SECURITY_CODE_CHARACTER_ENTERED = 0x24,
        SECURITY_CODE_CHARACTER_ERASED = 0x25,
        SECURITY_CODE_CLEARED = 0x26,
    }
}
