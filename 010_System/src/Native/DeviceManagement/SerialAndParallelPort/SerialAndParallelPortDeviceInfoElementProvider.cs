/*
 * Turns device interface entries of the COM port interface class into SerialPortDevice elements.
 * Any other interface class yields false, and setup device entries are never handled.
 */
namespace System.Native.DeviceManagement.SerialAndParallelPort;

/// <summary>Builds the COM port elements of a device information set.</summary>
internal class SerialAndParallelPortDeviceInfoElementProvider : IDeviceInfoElementProvider
{
    public bool TryCreateInterfaceDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInterfaceElementContext context, out IDeviceInterfaceElement? result)
    {
        result = null;
        // The match is by interface class GUID alone; otherwise result stays null, which makes the
        // return false.
        if (context.DeviceInterfaceData.InterfaceClassGuid == SystemDeviceInterfaces.SerialAndParallelPort.GUID_DEVINTERFACE_COMPORT)
            result = new SerialPortDevice(context);
        return result != null;
    }

    public bool TryCreateSetupDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInfoElementContext context, out IDeviceInfoElement? result)
    {
        result = null;
        return false;
    }
}
