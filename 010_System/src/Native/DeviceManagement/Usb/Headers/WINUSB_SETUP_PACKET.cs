/*
 * Control transfer setup packet in USB field order.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System;
    
    internal struct WINUSB_SETUP_PACKET
    {
        public byte RequestType;
        public WINUSB_SETUP_PACKET_REQUEST Request;
        /// <summary>
        /// For descriptor requests, the high byte is the descriptor type and the low byte is its
        /// index.
        /// </summary>
        public ushort Value;
        public ushort Index;
        public ushort Length;
    }
}
