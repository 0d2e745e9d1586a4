/*
 * Monitor page usage IDs as ushort values, numbered 0x01 to 0x04 from MONITOR_CONTROL.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_MONITOR_USB : ushort
    {
        MONITOR_CONTROL = 0x01,
        EDID_INFO,
        VDIF_INFO,
        VESA_VERSION,
    }
}
