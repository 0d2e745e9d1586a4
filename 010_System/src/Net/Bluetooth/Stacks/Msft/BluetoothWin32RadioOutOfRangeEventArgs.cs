/*
 * Event data for a device going out of range, built from a bare device address and formatted as
 * that address and its name.
 */
using System.Globalization;
using System.Native;

namespace System.Net.Bluetooth.Stacks.Msft
{
	internal sealed class BluetoothWin32RadioOutOfRangeEventArgs : BluetoothWin32RadioEventArgs
	{
		private BluetoothWin32RadioOutOfRangeEventArgs(BLUETOOTH_DEVICE_INFO bluetoothDeviceInfo)
			: base(bluetoothDeviceInfo)
		{
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Device: {0} '{1}'", Device.DeviceAddress, Device.DeviceName);
		}

		/// <summary>
		/// Create is the only way to get an instance, because the constructor is private.
		/// </summary>
		internal static BluetoothWin32RadioOutOfRangeEventArgs Create(long addrLong)
		{
			return new BluetoothWin32RadioOutOfRangeEventArgs(new BLUETOOTH_DEVICE_INFO(addrLong));
		}
	}
}
