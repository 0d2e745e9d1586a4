/*
 * Abstract base for a Bluetooth item bound to one device address and service. It starts as
 * configured and allocatable, and subclasses report presence through DeviceExists.
 */
using System;

using System.Net.Bluetooth;




namespace Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth
{
    public abstract class BluetoothItem : HardwareDeviceWithExistsBase
    {
        protected BluetoothItem(BluetoothAddress bluetoothAddress, BluetoothService bluetoothService)
            : base(HardwareStates.Configured | HardwareStates.CanAllocate)
        {
            // The address is required, while the service is stored without any check.
            if (bluetoothAddress == null)
                throw new ArgumentNullException("bluetoothAddress");

            BluetoothAddress = bluetoothAddress;
            BluetoothService = bluetoothService;
        }

        public BluetoothAddress BluetoothAddress { get; private set; }

        public BluetoothService BluetoothService { get; private set; }
    }
}
