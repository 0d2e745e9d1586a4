/*
 * Represents a Bluetooth device interface: an element of a device information set that also
 * carries interface data and a device path, all passed unchanged to DeviceInterfaceElement.
 */
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Bluetooth
{
    public class BluetoothDevice : DeviceInterfaceElement
    {
        internal BluetoothDevice(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData
            , ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData
            , uint elementIndex)
            : base(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, elementIndex)
        {
        }
    }
}
