/*
 * Extended connection details packed as four 4-byte fields, 16 bytes in all; SupportedUsbProtocols
 * holds USB_PROTOCOLS bits and Flags holds the V2 flag bits.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System;
    using System.Runtime.InteropServices;
    
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    internal struct USB_NODE_CONNECTION_INFORMATION_EX_V2
    {
        public uint ConnectionIndex;
        public int Length;
        public USB_PROTOCOLS SupportedUsbProtocols;
        public USB_NODE_CONNECTION_INFORMATION_EX_V2_FLAGS Flags;
    }
}
