/*
 * Represents a remote Bluetooth device whose record is either supplied directly or fetched from
 * Win32 the first time any property needs it. A pending fetch is stored as a delegate.
 * EnsureDeviceInfoSet runs it once under a lock and then clears it, so later reads use the cached
 * struct. Installed services and radio versions are computed lazily through OnDemand wrappers
 * built in InitializeOnDemand. Refresh rebuilds those wrappers and re-arms the fetch, so the next
 * read queries the device again.
 */
using System.Net.Bluetooth.ServiceRecords;
using System.Native;

namespace System.Net.Bluetooth.Stacks.Msft
{
    internal class MsftBluetoothDeviceInfo : IBluetoothDeviceInfoInternal
    {
        // ************************************************************
        // StackFactor based constructors
        //
        internal MsftBluetoothDeviceInfo(
            BLUETOOTH_DEVICE_INFO device
            )
        {
            // A null delegate means no fetch is pending. The supplied struct is therefore used as
            // it is, but the OnDemand caches still have to be created.
            InitializeOnDemand(null);
            _DeviceInfo = device;
        }

        public MsftBluetoothDeviceInfo(BluetoothAddress address)
        {
            if(address == null) {
                throw new ArgumentNullException("address");
            }

            BT_ADDR bluetoothAddress = new BT_ADDR(address.ToInt64());
            // The lambda captures the local address. No native query happens until a property,
            // ShowDialog or Update first needs the record.
            InitializeOnDemand(
                () => Win32.GetBluetoothDeviceInfo(null, ref bluetoothAddress));
        }

        // **** Data
        // ***********************************************************

        private BLUETOOTH_DEVICE_INFO _DeviceInfo;
        private Func<BLUETOOTH_DEVICE_INFO> _GetDeviceInfoDelegate;
        private OnDemand<IBluetoothServiceInfo[]> _InstalledServcies;
        private OnDemand<RadioVersions> _Versions;

        /// <summary>
        /// Every read goes through here, so the first read of any property performs any pending
        /// fetch.
        /// </summary>
        private BLUETOOTH_DEVICE_INFO DeviceInfo
        {
            get
            {
                EnsureDeviceInfoSet();
                return _DeviceInfo;
            }
        }

        // **** Properties
        // *************************************************************

        public bool Authenticated { get { return DeviceInfo.Authenticated; } }

        public ClassOfDevice ClassOfDevice { get { return new ClassOfDevice(DeviceInfo.ClassofDevice); } }

        public bool Connected { get { return DeviceInfo.Connected; } }

        public BluetoothAddress DeviceAddress { get { return new BluetoothAddress(DeviceInfo.Address); } }

        public string DeviceName
        {
            get
            {
                // A missing or empty name falls back to the device address formatted with "C", so
                // callers always get a displayable string.
                return String.IsNullOrEmpty(DeviceInfo.Name)
                           ? DeviceAddress.ToString("C")
                           : DeviceInfo.Name;
            }
            set
            {
                // The pending fetch must run before the write. Otherwise a later lazy fetch would
                // overwrite the assigned name with the stored one.
                EnsureDeviceInfoSet();
                _DeviceInfo.Name = value;
            }
        }

        public IBluetoothServiceInfo[] InstalledServices { get { return _InstalledServcies.Value; } }

        public DateTime LastSeen { get { return DeviceInfo.LastSeen; } private set { EnsureDeviceInfoSet(); _DeviceInfo.LastSeen = value; } }

        public DateTime LastUsed { get { return DeviceInfo.LastUsed; } }

        public bool Remembered { get { return DeviceInfo.Remembered; } }

        /// <summary>
        /// This always returns int.MinValue, whatever the device.
        /// </summary>
        public int Rssi { get { return int.MinValue; } }

        public RadioVersions Versions {  get { return _Versions.Value;} }

        #region Methods

        /// <summary>
        /// The address is read from the current record, which may first trigger a pending fetch.
        /// The old values stay in _DeviceInfo until the next read runs the new delegate.
        /// </summary>
        public void Refresh()
        {
            BluetoothAddress address = new BluetoothAddress(DeviceInfo.Address);
            BT_ADDR bluetoothAddress = (BT_ADDR)address;
            InitializeOnDemand(
                () => Win32.GetBluetoothDeviceInfo(null, ref bluetoothAddress));
        }

        public void ShowDialog()
        {
            EnsureDeviceInfoSet();

            // The record is passed by reference, so the native call works directly on the cached
            // struct.
            Win32.BluetoothDisplayDeviceProperties(IntPtr.Zero, ref _DeviceInfo);
        }

        public void Update()
        {
            EnsureDeviceInfoSet();
            // This writes back the cached record, including any name set through DeviceName.
            Win32.BluetoothUpdateDeviceRecord(ref _DeviceInfo);
        }

        void IBluetoothDeviceInfoInternal.Merge(IBluetoothDeviceInfoInternal other)
        {
        }

        public void SetDiscoveryTime(DateTime value)
        {
            // Reading LastSeen may fetch the record first. If the system already reports a
            // non-minimum time, the discovery time cannot be overridden.
            if(LastSeen != DateTime.MinValue) {
                throw new InvalidOperationException("LastSeen is already set.");
            }

            LastSeen = value;
        }

        #endregion

        #region IEquatable<IBluetoothDeviceInfoInternal> Members

        public bool Equals(IBluetoothDeviceInfoInternal other)
        {
            return other != null
                   && DeviceAddress.Equals(other.DeviceAddress);
        }

        #endregion

        #region Private Implementation

        private void EnsureDeviceInfoSet()
        {
            // The lock makes the delegate run at most once, even under concurrent reads. Clearing
            // it marks the record as loaded.
            lock(_SyncRoot) {
                if(_GetDeviceInfoDelegate != null) {
                    _DeviceInfo = _GetDeviceInfoDelegate();
                    _GetDeviceInfoDelegate = null;
                }
            }
        }

        private object _SyncRoot = new object();

        // **** Delegated Util functions
        // ********************************************************

        private IBluetoothServiceInfo[] GetInstalledServices()
        {
            EnsureDeviceInfoSet();

            // One service info is built per returned UUID, each tied to this device's address. An
            // empty result yields an empty array.
            Guid[] uuids = Win32.BluetoothEnumerateInstalledServices(ref _DeviceInfo);
            IBluetoothServiceInfo[] serviceInfos = new IBluetoothServiceInfo[uuids.Length];
            for(int i = 0; i < uuids.Length; ++i) {
                serviceInfos[i] = new MsftBluetoothServiceInfo(
                    new BluetoothAddress(_DeviceInfo.Address),
                    new BluetoothService(uuids[i]));
            }

            return serviceInfos;
        }

        private RadioVersions GetRadioVersions()
        {
            // The query uses the device address, which fetches the record first if a fetch is
            // pending.
            BT_ADDR bta = (BT_ADDR)DeviceAddress;

            BTH_RADIO_INFO radioInfo = Win32.GetBluetoothRadioInfo(ref bta);
            return new RadioVersions(
                radioInfo.LmpVersion,
                radioInfo.LmpSubversion,
                radioInfo.LmpSupportedFeatures,
                radioInfo.Mfg
                );
        }

        private void InitializeOnDemand(Func<BLUETOOTH_DEVICE_INFO> getDeviceInfoDelegate)
        {
            // Replacing the wrappers throws away any cached versions and services, so Refresh also
            // invalidates them.
            _Versions = new OnDemand<RadioVersions>(GetRadioVersions);
            _GetDeviceInfoDelegate = getDeviceInfoDelegate;
            _InstalledServcies = new OnDemand<IBluetoothServiceInfo[]>(GetInstalledServices);
        }

        #endregion
    }
}
