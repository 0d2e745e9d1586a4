/*
 * Represents one service installed on a remote device, pairing the device address with the service
 * type. Its raw service records are read from Win32 and parsed only when ServiceRecords is first
 * read, and SetServiceState switches the service for that device.
 */
using System.Native;
using System.Net.Bluetooth.ServiceRecords;
using System.Runtime.InteropServices;

namespace System.Net.Bluetooth.Stacks.Msft
{
	internal class MsftBluetoothServiceInfo : IBluetoothServiceInfo
	{
		private readonly BluetoothAddress _DeviceAddress;

		public BluetoothService ServiceType { get; private set; }

		private OnDemand<ServiceRecord[]> _ServiceRecords;
		public ServiceRecord[] ServiceRecords { get { return _ServiceRecords.Value; } }

		public 		MsftBluetoothServiceInfo(BluetoothAddress deviceAddress, BluetoothService service)
		{
			_DeviceAddress = deviceAddress;
			if (deviceAddress == null)
			{
				throw new ArgumentNullException("deviceAddress");
			}
			this.ServiceType = service;
			_ServiceRecords = new OnDemand<ServiceRecord[]>(() => { return GetServiceRecords(_DeviceAddress, ServiceType); });
		}

		private static ServiceRecord[] GetServiceRecords(BluetoothAddress deviceAddress, BluetoothService service)
		{
			byte[][] recordsData = Win32.BluetoothGetRawServiceRecords((BT_ADDR)deviceAddress, service.Uuid);
			ServiceRecord[] servicesRecords = new ServiceRecord[recordsData.Length];
			for (int i = 0; i < recordsData.Length; i++)
			{
				// Each raw record is parsed on its own, giving one ServiceRecord per record
				// returned.
				servicesRecords[i] = ServiceRecord.Parse(recordsData[i]);
			}
			return servicesRecords;
		}

		public void SetServiceState(bool state)
		{
			// Address and UUID are copied to locals because the native call takes them by
			// reference; true is sent as 1 and false as 0.
			BT_ADDR btAddr = (BT_ADDR)_DeviceAddress;
			Guid g = ServiceType.Uuid;
			Win32.BluetoothSetServiceState((SafeHandle)null, ref btAddr, ref g, (state ? 1 : 0));
		}

		public override string ToString()
		{
			return ServiceType.Name;
		}
	}
}
