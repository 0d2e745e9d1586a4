/*
 * Control usage kinds as int values 0 to 4 in declaration order.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_CONTROL_USAGE_TYPE
    {
        LC,
        OOC,
        MC,
        OSC,
        RTC,
    }
}
