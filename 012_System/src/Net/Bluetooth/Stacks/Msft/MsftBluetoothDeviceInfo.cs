/*
 * Exposes a Windows Bluetooth device record through the device-info interface, fetching the record
 * lazily from Win32 where needed. EnsureDeviceInfoSet runs a pending fetch delegate once under a
 * lock and clears it, and the members that read or write the record go through it first. Radio
 * versions and installed services sit in OnDemand wrappers that InitializeOnDemand replaces
 * together, so Refresh discards both caches and queues a new fetch of the record.
 */
using System.Net.Bluetooth.Stacks.Widcomm;
using System.Native;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;

namespace System.Net.Bluetooth.Stacks.Msft
{
	internal class MsftBluetoothDeviceInfo : IBluetoothDeviceInfoInternal
	{
		private OnDemand<RadioVersions> _Versions;

		private BLUETOOTH_DEVICE_INFO _DeviceInfo;
		private BLUETOOTH_DEVICE_INFO DeviceInfo
		{
			get
			{
				EnsureDeviceInfoSet();
				return _DeviceInfo;
			}
		}

		private OnDemand<IBluetoothServiceInfo[]> _InstalledServcies;

		/// <summary>
		/// Pending fetch of the record; null once it has run or when the record was handed to the
		/// constructor.
		/// </summary>
		private Func<BLUETOOTH_DEVICE_INFO> _GetDeviceInfoDelegate;
		private object _SyncRoot = new object();

		internal MsftBluetoothDeviceInfo(BLUETOOTH_DEVICE_INFO device)
		{
			// Passing null queues no fetch, so the given record is used as it is.
			InitializeOnDemand(null);
			this._DeviceInfo = device;
		}

		public MsftBluetoothDeviceInfo(BluetoothAddress address)
		{
			if (address == null)
			{
				throw new ArgumentNullException("address");
			}

			BT_ADDR bluetoothAddress = new BT_ADDR(address.ToInt64());
			// Only the query is stored here; the device is not asked until a member first needs
			// the record.
			InitializeOnDemand(() => Win32.GetBluetoothDeviceInfo(null, ref bluetoothAddress));
		}

		public IBluetoothServiceInfo[] InstalledServices
		{
			get
			{
				return _InstalledServcies.Value;
			}
		}

		public bool Authenticated
		{
			get
			{
				return DeviceInfo.Authenticated;
			}
		}

		public ClassOfDevice ClassOfDevice
		{
			get
			{
				return new ClassOfDevice(DeviceInfo.ClassofDevice);
			}
		}

		public bool Connected
		{
			get
			{
				return DeviceInfo.Connected;
			}
		}

		public BluetoothAddress DeviceAddress
		{
			get
			{
				return new BluetoothAddress(DeviceInfo.Address);
			}
		}

		public string DeviceName
		{
			get
			{
				// An empty or missing name falls back to the address formatted with "C".
				return string.IsNullOrEmpty(DeviceInfo.Name) ? DeviceAddress.ToString("C") : DeviceInfo.Name;
			}
			set
			{
				// The pending fetch must run before the write, or it would later overwrite the new
				// name.
				EnsureDeviceInfoSet();
				_DeviceInfo.Name = value;
			}
		}
		public DateTime LastSeen
		{
			get
			{
				return DeviceInfo.LastSeen;
			}
			private set
			{
				EnsureDeviceInfoSet();
				_DeviceInfo.LastSeen = value;
			}
		}

		public DateTime LastUsed
		{
			get
			{
				return DeviceInfo.LastUsed;
			}
		}

		public bool Remembered
		{
			get
			{
				return DeviceInfo.Remembered;
			}
		}

		public int Rssi
		{
			// No signal strength is read; int.MinValue is returned for every device.
			get { return int.MinValue; }
		}

		public RadioVersions Versions
		{
			get
			{
				return _Versions.Value;
			}
		}
		
		public bool Equals(IBluetoothDeviceInfoInternal other)
		{
			return other != null && DeviceAddress.Equals(other.DeviceAddress);
		}
		void IBluetoothDeviceInfoInternal.Merge(IBluetoothDeviceInfoInternal other)
		{
			//Do nothing
		}
		public void Refresh()
		{
			// Reading the address first runs any pending fetch, then a new query for that address
			// replaces it, so the next member that needs the record asks Win32 again.
			BluetoothAddress address = new BluetoothAddress(DeviceInfo.Address);
			BT_ADDR bluetoothAddress = (BT_ADDR)address;
			InitializeOnDemand(() => Win32.GetBluetoothDeviceInfo(null, ref bluetoothAddress));
		}

		public void SetDiscoveryTime(DateTime value)
		{
			// The discovery time can be set only while LastSeen still holds DateTime.MinValue; a
			// second call throws.
			if (LastSeen != DateTime.MinValue)
			{
				throw new InvalidOperationException("LastSeen is already set.");
			}
			LastSeen = value;
		}

		public void ShowDialog()
		{
			EnsureDeviceInfoSet();
			// The record is passed by reference, so any change the native call makes is kept in
			// the stored copy.
			Win32.BluetoothDisplayDeviceProperties(IntPtr.Zero, ref _DeviceInfo);
		}

		public void Update()
		{
			EnsureDeviceInfoSet();
			Win32.BluetoothUpdateDeviceRecord(ref _DeviceInfo);
		}

		private void EnsureDeviceInfoSet()
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(_SyncRoot, ref lockTaken);
				if (this._GetDeviceInfoDelegate != null)
				{
					this._DeviceInfo = this._GetDeviceInfoDelegate();
					this._GetDeviceInfoDelegate = null;
				}
			}
			finally
			{
				if (lockTaken) Monitor.Exit(_SyncRoot);
			}
		}

		private RadioVersions GetRadioVersions()
		{
			BT_ADDR bluetoothAddress = (BT_ADDR)DeviceAddress;
			var info = Win32.GetBluetoothRadioInfo(ref bluetoothAddress);
			return new RadioVersions(info.LmpVersion, info.LmpSubversion, info.LmpSupportedFeatures, info.Mfg);
		}

		private void InitializeOnDemand(Func<BLUETOOTH_DEVICE_INFO> getDeviceInfoDelegate)
		{
			this._Versions = new OnDemand<RadioVersions>(GetRadioVersions);
			this._GetDeviceInfoDelegate = getDeviceInfoDelegate;
			this._InstalledServcies = new OnDemand<IBluetoothServiceInfo[]>(GetInstalledServices);
		}

		private IBluetoothServiceInfo[] GetInstalledServices()
		{
			EnsureDeviceInfoSet();
			Guid[] serviceGuids = Win32.BluetoothEnumerateInstalledServices(ref _DeviceInfo);

			IBluetoothServiceInfo[] services = new IBluetoothServiceInfo[serviceGuids.Length];
			for (int i = 0; i < serviceGuids.Length; i++)
			{
				services[i] = new MsftBluetoothServiceInfo(new BluetoothAddress(_DeviceInfo.Address), new BluetoothService(serviceGuids[i]));
			}
			return services;
		}
	}
}
