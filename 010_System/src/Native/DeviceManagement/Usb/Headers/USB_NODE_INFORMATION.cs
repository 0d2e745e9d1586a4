/*
 * Tagged union in which NodeType at offset 0 says which of the two members overlaid at offset 4
 * holds valid data; writing one overwrites the other.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System.Runtime.InteropServices;
    
    [StructLayout(LayoutKind.Explicit)]
    internal struct USB_NODE_INFORMATION
    {
        [FieldOffset(0)]
        public USB_HUB_NODE NodeType;
        [FieldOffset(4)]
        public USB_HUB_INFORMATION HubInformation;
        [FieldOffset(4)]
        public USB_MI_PARENT_INFORMATION MiParentInformation;
    }
}
