/*
 * USB device qualifier descriptor; with default sequential layout its fields fill exactly ten
 * bytes.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System.Runtime.InteropServices;
    
    internal struct USB_DEVICE_QUALIFIER
    {
        public byte Length;
        public USB_DESCRIPTOR_TYPE DescriptorType;
        /// <summary>
        /// Binary-coded-decimal version, low byte first: the bytes {0x00, 0x02} mean USB 2.00.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
        public byte[] BcdUSB;
        public byte DeviceClass;
        public byte DeviceSubClass;
        public byte DeviceProtocol;
        public byte MaxPacketSize0;
        public byte NumConfigurations;
        public byte Reserved;
    }
}
