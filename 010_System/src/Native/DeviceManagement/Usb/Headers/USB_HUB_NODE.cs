/*
 * Discriminator for USB_NODE_INFORMATION that selects which overlapping member at offset 4 is
 * meaningful.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal enum USB_HUB_NODE : uint
    {
        Hub = 0,
        MiParent = 1
    }
}
