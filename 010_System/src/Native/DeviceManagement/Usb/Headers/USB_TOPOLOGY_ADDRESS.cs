/*
 * Device position in the USB tree; three uints, one ushort and five inline ushorts total 24 bytes.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System.Runtime.InteropServices;
    
    internal struct USB_TOPOLOGY_ADDRESS
    {
        public uint BusNumber;
        public uint DeviceNumber;
        public uint FunctionNumber;
        public ushort RootHubPortNumber;
        /// <summary>
        /// Stored inline as five ushorts at offsets 14 to 23.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=5)]
        public ushort[] HubPortNumber;
    }
}
