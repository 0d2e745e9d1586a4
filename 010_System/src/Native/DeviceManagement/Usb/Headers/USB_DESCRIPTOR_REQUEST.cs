/*
 * Pairs a hub connection index with a control setup packet describing the descriptor request.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal struct USB_DESCRIPTOR_REQUEST
    {
        public uint ConnectionIndex;
        public WINUSB_SETUP_PACKET SetupPacket;
    }
}
