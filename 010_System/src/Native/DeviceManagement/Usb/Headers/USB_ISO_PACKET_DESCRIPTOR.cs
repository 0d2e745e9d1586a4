/*
 * Byte offset, length and completion status of one isochronous packet within a transfer buffer.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal struct USB_ISO_PACKET_DESCRIPTOR
    {
        public uint Offset;
        public int Length;
        public USBD_STATUS Status;
    }
}
