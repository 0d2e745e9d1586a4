/*
 * Connection details for one hub port, packed with Pack=1 so no padding sits between fields.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System.Runtime.InteropServices;
    
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    internal struct USB_NODE_CONNECTION_INFORMATION_EX
    {
        public uint ConnectionIndex;
        public USB_DEVICE_DESCRIPTOR DeviceDescriptor;
        public byte CurrentConfigurationValue;
        public USB_DEVICE_SPEED Speed;
        /// <summary>
        /// One byte in the packed layout; after the descriptor, the remaining fields take
        /// 1+1+1+2+4+4 = 13 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool DeviceIsHub;
        public ushort DeviceAddress;
        public uint NumberOfOpenPipes;
        public USB_CONNECTION_STATUS ConnectionStatus;
    }
}
