/*
 * Bluetooth device interface element whose behavior comes entirely from DeviceInterfaceElement,
 * built from the given context.
 */
using System.Native;

namespace System.Native.DeviceManagement.Bluetooth
{
    internal class BluetoothDevice: DeviceInterfaceElement, IBluetoothDevice
    {
        public BluetoothDevice(DeviceInterfaceElementContext context) : base(context)
        {
        }
    }
}
