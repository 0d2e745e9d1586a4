/*
 * HID Magnetic Stripe Reader usage IDs as ushort values: per-track length usages sit at 0x11 to
 * 0x14 and the matching data usages at 0x21 to 0x24.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    internal enum HID_USAGE_MAGNETIC_STRIPE_READER : ushort
    {
        UNDEFINED = 0x00,
        MSR_DEVICE_READ_ONLY = 0x01,
        TRACK_1_LENGTH = 0x11,
        TRACK_2_LENGTH = 0x12,
        TRACK_3_LENGTH = 0x13,
        TRACK_JIS_LENGTH = 0x14,
        TRACK_DATA = 0x20,
        TRACK_1_DATA = 0x21,
        TRACK_2_DATA = 0x22,
        TRACK_3_DATA = 0x23,
        TRACK_JIS_DATA = 0x24,
    }
}
