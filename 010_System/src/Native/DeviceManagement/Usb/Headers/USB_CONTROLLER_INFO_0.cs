/*
 * Controller identity and capabilities; FeatureFlags may hold several USB_HC_FEATURE bits combined
 * with bitwise OR.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    internal struct USB_CONTROLLER_INFO_0
    {
        public uint VendorId;
        public uint DeviceId;
        public uint Revision;
        public uint NumberOfRootPorts;
        public USB_CONTROLLER_FLAVOR ControllerFlavor;
        public USB_HC_FEATURE FeatureFlags;
    }
}
