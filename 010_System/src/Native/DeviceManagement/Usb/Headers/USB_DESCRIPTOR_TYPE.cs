/*
 * Byte codes for USB descriptor types as they appear in a descriptor's type byte; 0x21 to 0x23 are
 * HID class codes and 0x29 to 0x2A are hub codes.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal enum USB_DESCRIPTOR_TYPE : byte
    {
        DEVICE = 0x01,
        CONFIG = 0x02,
        STRING = 0x03,
        INTERFACE = 0x04,
        ENDPOINT = 0x05,

        BOS = 0x0f,
        DEVICE_CAPABILITY = 0x10,

        HID = 0x21,
        REPORT = 0x22,
        PHYSICAL = 0x23,

        HUB = 0x29,
        SUPERSPEED_HUB = 0x2A,
        SS_ENDPOINT_COMPANION = 0x30
    }
}
