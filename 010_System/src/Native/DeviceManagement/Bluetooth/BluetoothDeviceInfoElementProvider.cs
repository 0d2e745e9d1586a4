/*
 * Claims device-interface entries for Bluetooth. Only an entry whose interface class GUID is the
 * Bluetooth port interface becomes a BluetoothDevice. Setup entries are never claimed: that method
 * returns false with a null result.
 */
namespace System.Native.DeviceManagement.Bluetooth
{
	internal class BluetoothDeviceInfoElementProvider : IDeviceInfoElementProvider
	{
		#region IDeviceInfoElementProvider Members

		public bool TryCreateInterfaceDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInterfaceElementContext context, out IDeviceInterfaceElement result)
		{
			result = null;
			if (context.DeviceInterfaceData.InterfaceClassGuid == SystemDeviceInterfaces.Bluetooth.GUID_BTHPORT_DEVICE_INTERFACE)
			{
				result = new BluetoothDevice(context);
			}
			return result != null;
		}

		public bool TryCreateSetupDeviceElement(IDeviceInfoSet deviceInfoSet, DeviceInfoElementContext context, out IDeviceInfoElement result)
		{
			result = null;
			return false;
		}

		#endregion
	}
}
