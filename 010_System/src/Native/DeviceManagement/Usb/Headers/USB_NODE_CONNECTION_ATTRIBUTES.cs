/*
 * Connection state and USB_PORTATTR bits for the port named by ConnectionIndex.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal struct USB_NODE_CONNECTION_ATTRIBUTES
    {
        public uint ConnectionIndex;
        public USB_CONNECTION_STATUS ConnectionStatus;
        public USB_PORTATTR PortAttributes;
    }
}
