/*
 * Turns device-interface entries of a device information set into HID device objects when the
 * interface class GUID equals the HID interface GUID, and never creates setup-level device
 * elements.
 */
namespace System.Native.DeviceManagement.Hid;

/// <summary>A provider of HID interface- and device-element results.</summary>
internal class HidDeviceInfoElementProvider : IDeviceInfoElementProvider
{
    #region Class IDeviceInfoElementProvider Members

    /// <inheritdoc />
    public bool TryCreateInterfaceDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInterfaceElementContext context, out IDeviceInterfaceElement? result)
    {
        result = null;
        // The return value only reports whether result was set, so any other interface class gives
        // false with a null result.
        if (context.DeviceInterfaceData.InterfaceClassGuid == SystemDeviceInterfaces.Input.GUID_DEVINTERFACE_HID)
        {
            result = new HidDevice(context);
        }
        return result != null;
    }

    /// <inheritdoc />
    public bool TryCreateSetupDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInfoElementContext context, out IDeviceInfoElement? result)
    {
        // No HID element is built at the setup-device level: this always yields false and null.
        result = null;
        return false;
    }

    #endregion
}
