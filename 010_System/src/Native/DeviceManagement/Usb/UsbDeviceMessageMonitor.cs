/*
 * Narrows USB device-interface notifications to one device model: a message counts only if the
 * base monitor accepts it and its device name parses to the configured vendor and product IDs.
 */
using System.Native.DeviceManagement.Headers;

namespace System.Native.DeviceManagement.Usb;

public class UsbDeviceMessageMonitor(ushort vendorId, ushort productId) : DeviceInterfaceMessageMonitor(SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_DEVICE)
{
    private readonly ushort _ProductId = productId;
    private readonly ushort _VendorId = vendorId;

    protected override bool IsApplicable(DBT eventType, ref DEV_BROADCAST_DEVICEINTERFACE devBroadcast)
    {
        // The checks run left to right and stop at the first failure, so a name that fails to
        // parse rejects the message before any ID comparison.
        return base.IsApplicable(eventType, ref devBroadcast)
            && UsbDeviceManager.TryParseVendorIdAndProductId(devBroadcast.Name, out ushort vendorId, out ushort productId)
            && _VendorId == vendorId
            && _ProductId == productId;
    }
}
