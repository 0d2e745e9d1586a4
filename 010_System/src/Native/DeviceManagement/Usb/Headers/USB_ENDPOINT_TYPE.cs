/*
 * Transfer type held in the low two bits of endpoint attributes; INTERRUPT and MASK share 3, so
 * ToString may show either.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal enum USB_ENDPOINT_TYPE : byte
    {
        MASK = 0x03,
        CONTROL = 0x00,
        ISOCHRONOUS = 0x01,
        BULK = 0x02,
        INTERRUPT = 0x03
    }
}
