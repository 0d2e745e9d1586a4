/*
 * Holds a single USB_HUB_CAP_FLAGS value, so its native size is four bytes.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal struct USB_HUB_CAPABILITIES_EX
    {
        public USB_HUB_CAP_FLAGS CapabilityFlags;
    }
}
