/*
 * Picks the USB element type for a device interface entry from its interface class GUID: device,
 * host controller or hub. Hubs are split into root and external hubs by their device path. Other
 * classes, and all setup device entries, return false.
 */
namespace System.Native.DeviceManagement.Usb;

/// <summary>Builds the USB device, host controller and hub elements of a device information set.</summary>
internal class UsbDeviceInfoElementProvider : IDeviceInfoElementProvider
{
    public bool TryCreateInterfaceDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInterfaceElementContext context, out IDeviceInterfaceElement? result)
    {
        result = null;
        var interfaceClass = context.DeviceInterfaceData.InterfaceClassGuid;
        if (interfaceClass == SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_DEVICE)
            result = new UsbDevice(context);
        else if (interfaceClass == SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_HOST_CONTROLLER)
            result = new UsbHostController(context);
        else if (interfaceClass == SystemDeviceInterfaces.Usb.GUID_DEVINTERFACE_USB_HUB)
            result = UsbDeviceManager.IsRootHub(context.DeviceInterfaceDetailData.DevicePath) ? new UsbRootHub(context) : new UsbExternalHub(context);
        // True exactly when one of the three class GUIDs matched.
        return result != null;
    }

    public bool TryCreateSetupDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInfoElementContext context, out IDeviceInfoElement? result)
    {
        result = null;
        return false;
    }
}
