/*
 * Descriptor type codes for the high byte of a setup packet's Value; configuration index 0 gives 2
 * << 8 = 0x0200.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    public enum WINUSB_SETUP_PACKET_DESCRIPTOR_TYPE : ushort
    {
        USB_DEVICE_DESCRIPTOR_TYPE = 1,
        USB_CONFIGURATION_DESCRIPTOR_TYPE,
        USB_STRING_DESCRIPTOR_TYPE,
        USB_INTERFACE_DESCRIPTOR_TYPE,
        USB_ENDPOINT_DESCRIPTOR_TYPE
    }
}
