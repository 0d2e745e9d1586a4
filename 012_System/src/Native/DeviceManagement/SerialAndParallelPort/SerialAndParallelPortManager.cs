/*
 * Turns an enumerated device interface into a SerialPortDevice when its interface class is the COM
 * port interface; for any other class the result stays null and the method returns false.
 */
using System.Native.DeviceManagement.Headers;

namespace System.Native.DeviceManagement.SerialAndParallelPort
{
    internal static class SerialAndParallelPortManager
    {
        #region Internal Implementation
        internal static bool TryGetDeviceInterfaceElement(System.Runtime.InteropServices.SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData, ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData, uint index, out DeviceInterfaceElement result)
        {
            result = null;

            // Only the COM-port class GUID is matched, and a match always produces a non-null
            // object, so the method then returns true.
            if (deviceInterfaceData.InterfaceClassGuid == SystemDeviceInterfaces.SerialAndParallelPort.GUID_DEVINTERFACE_COMPORT)
                result = new SerialPortDevice(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, index);

            return result != null;
        }
        #endregion
    }
}
