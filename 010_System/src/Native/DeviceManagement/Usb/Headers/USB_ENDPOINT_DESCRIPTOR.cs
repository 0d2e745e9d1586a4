/*
 * Endpoint descriptor; per the USB standard, bit 7 of EndpointAddress is set for IN endpoints.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal struct USB_ENDPOINT_DESCRIPTOR
    {
        public byte Length;
        public USB_DESCRIPTOR_TYPE DescriptorType;
        public byte EndpointAddress;
        /// <summary>
        /// Mask with USB_ENDPOINT_TYPE.MASK before comparing, because higher bits can carry other
        /// attributes.
        /// </summary>
        public USB_ENDPOINT_TYPE Attributes;
        public ushort MaxPacketSize;
        public byte Interval;
    }
}
