/*
 * Overlay member of USB_NODE_INFORMATION used when NodeType is MiParent.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal struct USB_MI_PARENT_INFORMATION
    {
        public uint NumberOfInterfaces;
    }
}
