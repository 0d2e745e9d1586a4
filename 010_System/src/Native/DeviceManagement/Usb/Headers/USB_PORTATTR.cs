/*
 * Port attribute bits; each value is a distinct bit, so several can be combined with OR and tested
 * with AND.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal enum USB_PORTATTR : uint
    {
        NO_CONNECTOR = 1,
        SHARED_USB2 = 2,
        MINI_CONNECTOR = 4,
        OEM_CONNECTOR = 8,
        OWNED_BY_CC = 0x1000000,
        NO_OVERCURRENT_UI = 0x2000000
    }
}
