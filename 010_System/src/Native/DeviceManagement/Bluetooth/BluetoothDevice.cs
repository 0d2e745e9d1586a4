using System.Native;
using System.Native.DeviceManagement.DisplayDevicesWmi;
using System.Native.Win32;

namespace System.Native.DeviceManagement.Bluetooth
{
    /// <summary>
    /// Adds no members; whatever IBluetoothDevice requires is met by DeviceInterfaceElement.
    /// </summary>
    internal class BluetoothDevice: DeviceInterfaceElement, IBluetoothDevice
    {
        public BluetoothDevice(DeviceInterfaceElementContext context) : base(context)
        {
        }
    }
}
