/*
 * USB class codes as found in a device or interface class byte; PER_INTERFACE (0) means each
 * interface declares its own class.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    public enum USB_DEVICE_CLASS : byte
    {
        PER_INTERFACE = 0x00,
        AUDIO = 0x01,
        COMM = 0x02,
        HID = 0x03,
        PHYSICAL = 0x05,
        PRINTER = 0x07,
        /// <summary>
        /// PTP and IMAGE are aliases for 0x06, so ToString may print either name.
        /// </summary>
        PTP = 0x06,
        IMAGE = 0x06,
        MASS_STORAGE = 0x08,
        HUB = 0x09,
        DATA = 0x0A,
        SMART_CARD = 0x0B,
        CONTENT_SECURITY = 0x0D,
        VIDEO = 0x0E,
        PERSONAL_HEALTHCARE = 0x0F,
        DIAGNOSTIC_DEVICE = 0xDC,
        WIRELESS = 0xE0,

        APPLICATION = 0xFE,
        VENDOR_SPEC = 0xFF
    }
}
