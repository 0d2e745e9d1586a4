using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Win32;
using System.Native;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// <para>Provides information about a Bluetooth device.</para>
    /// </summary>
    public class BluetoothDeviceInfo : IEquatable<BluetoothDeviceInfo>
    {
        #region class DeviceInfoBase
        /// <summary>
        /// <para>Represents the standard behavior for a Bluetooth device.</para>
        /// </summary>
        private abstract class DeviceInfoBase
        {
            #region Fields
            private BT_ADDR _DeviceAddress;
            #endregion

            #region Constructors
            /// <summary>
            /// <para>Initializes a new instance of the <see cref="DeviceInfoBase"/> class.</para>
            /// </summary>
            protected DeviceInfoBase()
            {
            }
            #endregion

            #region Methods
            /// <summary>
            /// <para>Gets the signal strength (RSSI) of the Bluetooth device.</para>
            /// </summary>
            /// <returns><para>The device signal strength.</para></returns>
            public int Rssi
            {
                // Passes the base field, which no constructor here assigns, so the query always
                // uses that field's default address.
                get { return Win32.BthReadRSSI(ref _DeviceAddress); }
            }
            #endregion

            #region Properties
            /// <summary>
            /// <para>Gets a value indicating whether the device has been remembered by the machine.</para>
            /// </summary>
            public abstract Boolean Remembered { get; }
            /// <summary>
            /// <para>Gets a value indicating whether the device is authenticated. This property is reserved for future use.</para>
            /// </summary>
            public abstract Boolean Authenticated { get; }
            /// <summary>
            /// <para>Gets a value indicating whether the device is currently connected to the local machine. This property is reserved for future use.</para>
            /// </summary>
            public static Boolean Connected
            {
                // Always false; the outer Connected property forwards here.
                get { return false; }
            }
            /// <summary>
            /// <para>Gets the DateTime when this device was last seen by the local Bluetooth radio. This property is reserved for future use.</para>
            /// </summary>
            public static DateTime LastSeen
            {
                get { return DateTime.MinValue; }
            }
            /// <summary>
            /// <para>Gets the DateTime when this device was last used on the local machine. This property is reserved for future use.</para>
            /// </summary>
            public static DateTime LastUsed
            {
                get { return DateTime.MinValue; }
            }
            /// <summary>
            /// <para>Gets the name of this device.</para>
            /// </summary>
            public abstract String DeviceName { get; }
            /// <summary>
            /// <para>Gets the Bluetooth services installed on this device. This property is reserved for future use.</para>
            /// </summary>
            public abstract IReadOnlyDictionary<BluetoothService, ServiceRecordCollection> InstalledServices { get; }
            #endregion
        }
        #endregion

        #region class KnownDeviceInfo
        /// <summary>
        /// <para>Represents a Bluetooth device that is known (remembered) for the local machine.</para>
        /// </summary>
        private class KnownDeviceInfo : DeviceInfoBase
        {
            #region Fields
            private readonly String _DeviceName;
            private IReadOnlyDictionary<BluetoothService, ServiceRecordCollection> _InstalledServices;
            #endregion

            #region Constructors
            /// <summary>
            /// <para>Initializes a new instance of the <see cref="KnownDeviceInfo"/> class.</para>
            /// </summary>
            public KnownDeviceInfo(String deviceName, IReadOnlyDictionary<BluetoothService, ServiceRecordCollection> installedServices)
            {
                _DeviceName = deviceName;
                _InstalledServices = installedServices;
            }
            #endregion

            #region Methods
            #endregion

            #region Properties
            /// <summary>
            /// <para>Gets the name of this device.</para>
            /// </summary>
            public override String DeviceName
            {
                get { return _DeviceName; }
            }
            /// <summary>
            /// <para>Gets the Bluetooth services installed on this device.</para>
            /// </summary>
            public override IReadOnlyDictionary<BluetoothService, ServiceRecordCollection> InstalledServices
            {
                get { return _InstalledServices; }
            }
            /// <summary>
            /// <para>Gets a value indicating whether the device has been remembered by the machine.</para>
            /// </summary>
            public override Boolean Remembered
            {
                get { return true; }
            }
            /// <summary>
            /// <para>Gets a value indicating whether the device is authenticated.</para>
            /// </summary>
            public override Boolean Authenticated
            {
                get { return true; }
            }
            #endregion
        }
        #endregion

        #region class UnknownDeviceInfo
        /// <summary>
        /// <para>Represents a Bluetooth device that is not known (not remembered) for the local machine.</para>
        /// </summary>
        private class UnknownDeviceInfo : DeviceInfoBase
        {
            #region Fields
            /// <summary>
            /// Separate from the base field of the same name; the name query and service dictionary
            /// use this one.
            /// </summary>
            BT_ADDR _DeviceAddress;
            OnDemand<String> _DeviceName;
            IReadOnlyDictionary<BluetoothService, ServiceRecordCollection> _InstalledServices;
            #endregion

            #region Constructors
            /// <summary>
            /// <para>Initializes a new instance of the <see cref="UnknownDeviceInfo"/> class.</para>
            /// </summary>
            /// <param name="deviceAddress">
            /// <para>The unique 48-Bit Bluetooth device address.</para>
            /// <para>For more information, see <see cref="net_bluetooth_autonotes">BT_ADDR Structure.</see></para>
            /// </param>
            public UnknownDeviceInfo(BT_ADDR deviceAddress)
            {
                _DeviceAddress = deviceAddress;
                // The name query runs only when DeviceName is first read, not at construction.
                _DeviceName = new OnDemand<string>(() => Win32.BthRemoteNameQuery(ref _DeviceAddress));
                _InstalledServices = new UnknownServiceRecordDictionary(ref deviceAddress);
            }
            #endregion

            #region Methods
            #endregion

            #region Properties
            /// <summary>
            /// <para>Gets the name of this device.</para>
            /// </summary>
            public override String DeviceName
            {
                get { return _DeviceName.Value; }
            }
            /// <summary>
            /// <para>Gets the Bluetooth services installed on this device.</para>
            /// </summary>
            public override IReadOnlyDictionary<BluetoothService, ServiceRecordCollection> InstalledServices
            {
                get { return _InstalledServices; }
            }
            /// <summary>
            /// <para>Gets a value indicating whether the device has been remembered by the machine.</para>
            /// </summary>
            public override Boolean Remembered
            {
                get { return false; }
            }
            /// <summary>
            /// <para>Gets a value indicating whether the device is authenticated.</para>
            /// </summary>
            public override Boolean Authenticated
            {
                get { return false; }
            }
            #endregion
        }
        #endregion

        #region Fields
        /// <summary>
        /// Known or unknown details are resolved lazily on first use and kept until Refresh
        /// replaces them.
        /// </summary>
        private OnDemand<DeviceInfoBase> _DeviceInfo;
        private UInt32 _ClassOfDevice;
        private BT_ADDR _DeviceAddress;
        #endregion

        #region Constructors
        /// <summary>
        /// <para>Initializes a new instance of the <see cref="BluetoothDeviceInfo"/> class
        /// based on the specified <see cref="BT_ADDR_COD"/> structure.</para>
        /// <para>For more information about the <see cref="BT_ADDR_COD"/>, see
        /// <see cref="net_bluetooth_autonotes">BT_ADDR_COD structure manipulation notes.</see>.</para>
        /// </summary>
        /// <param name="addressAndCod">
        /// <para>The <see cref="BT_ADDR_COD"/> structure containg unique 48-Bit Bluetooth device address along with
        /// the COD indicating the type of device and the services it supports.</para>
        /// </param>
        public BluetoothDeviceInfo(BT_ADDR_COD addressAndCod)
        {
            this.DeviceAddress = addressAndCod.Address;
            this.ClassOfDevice = addressAndCod.COD;
            _DeviceInfo = new OnDemand<DeviceInfoBase>(GetDeviceInfo);
        }
        #endregion

        #region IEquatable<BluetoothDeviceInfo> Members
        /// <summary>
        /// <para>Determines whether the specified BluetoothDeviceInfo is equal to the current BluetoothDeviceInfo.</para>
        /// </summary>
        /// <param name="other">
        /// <para>The <see cref="BluetoothDeviceInfo"/> to compare with the current <see cref="BluetoothDeviceInfo"/>.</para>
        /// </param>
        /// <returns>
        /// <para>Boolean is <see langword="true"/> if the specified <see cref="BluetoothDeviceInfo"/> is equal to the current
        /// <see cref="BluetoothDeviceInfo"/>; otherwise, <see langword="false"/>.</para>
        /// </returns>
        public Boolean Equals(BluetoothDeviceInfo other)
        {
            // Equality is by address alone; name, class and cached details are ignored, matching
            // GetHashCode.
            return other != null && this.DeviceAddress.ToInt64() == other.DeviceAddress.ToInt64();
        }
        #endregion

        #region Methods
        /// <summary>
        /// <para>Revokes the authentication keys from this device and from this machine.
        /// <para>Revoking pairing will require the PIN for this device again when pairing.</para></para>
        /// </summary>
        public void RevokePairing()
        {
            // Reading Authenticated resolves the device details, which may query the registry;
            // only remembered devices report true.
            if (!this.Authenticated)
                throw new InvalidCastException("Device is not authenticated");

            var address = this.DeviceAddress;
            using (var devicesKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Bluetooth\\Device", true))
            {
                if (devicesKey == null)
                    throw new InvalidCastException("Unable to locate Bluetooth devices");

                var addressText = address.ToString();
                // Matches by substring, not exact name, so the first subkey that contains the
                // address text in any case is deleted.
                var deviceSubKeyName = devicesKey.GetSubKeyNames().FirstOrDefault(x => Contains(x, addressText, StringComparison.OrdinalIgnoreCase));
                if (deviceSubKeyName == null)
                    throw new InvalidCastException("Unable to locate device settings");

                // The security key is optional; when absent, no link key or PIN is revoked but the
                // device subkey is still deleted.
                using (var bthSecurityKey = Registry.LocalMachine.OpenSubKey("Comm\\Security\\Bluetooth\\", true))
                {
                    if (bthSecurityKey != null)
                    {
                        var oldKey = bthSecurityKey.GetValue("key" + addressText);
                        var oldPin = bthSecurityKey.GetValue("pin" + addressText);
                        // Each revoke runs only when its stored value exists, so a device with
                        // only a PIN or only a key revokes just that one.
                        if (oldKey != null)
                            Win32.BthRevokeLinkKey(ref address);
                        if (oldPin != null)
                            Win32.BthRevokePIN(ref address);
                    }
                }

                // Deleting the device subkey last means a failure above leaves the pairing entry
                // in place.
                devicesKey.DeleteSubKeyTree(deviceSubKeyName);
            }
        }

        /// <summary>
        /// <para>Check if a string contains a substring.</para>
        /// </summary>
        public static Boolean Contains(String source, String toCheck, StringComparison comp)
        {
            // A null source returns false; a null toCheck makes IndexOf throw.
            if (source == null)
                return false;
            return source.IndexOf(toCheck, comp) >= 0;
        }
        /// <summary>
        /// <para>Refreshes the device information (name, services, etc.) from registry values or performs a remote inquiry, as appropriate.</para>
        /// </summary>
        public void Refresh()
        {
            // Replaces the cache without resolving it, so the next read repeats the registry
            // lookup or remote query.
            _DeviceInfo = new OnDemand<DeviceInfoBase>(GetDeviceInfo);
        }

        /// <summary>
        /// <para>Returns information about whether the current device has been authenticated, remembered, and more.</para>
        /// </summary>
        private DeviceInfoBase GetDeviceInfo()
        {
            DeviceInfoBase result;
            var address = this.DeviceAddress;
            // A device with a registry entry is treated as known; any other address becomes an
            // unknown device queried remotely.
            if (!TryGetKnownDeviceInfo(ref address, out result))
                result = new UnknownDeviceInfo(address);
            return result;
        }
        /// <summary>
        /// <para>Serves as the default hash function. </para>
        /// </summary>
        /// <returns>
        /// <para>Int32 is a hash code for the current <see cref="BluetoothDeviceInfo"/>.</para>
        /// </returns>
        public override Int32 GetHashCode()
        {
            // Uses the same 64-bit address value as Equals, so equal instances hash alike.
            return this.DeviceAddress.ToInt64().GetHashCode();
        }
        #endregion

        #region Internal Methods
        internal static Boolean TryGetDeviceRegistryKey(ref BT_ADDR deviceAddress, out RegistryKey result)
        {
            result = null;
            // Opened read-only; the caller owns and must dispose the returned subkey.
            using (var devicesKey = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Bluetooth\\Device"))
            {
                if (devicesKey != null)
                {
                    String subKeyName;
                    BT_ADDR address;
                    var subKeyNames = devicesKey.GetSubKeyNames();
                    for (var i = 0; i < subKeyNames.Length; i++)
                    {
                        subKeyName = subKeyNames[i];
                        // Subkey names that do not parse as an address are skipped; the first
                        // matching address wins.
                        if (BT_ADDR.TryParse(subKeyName, out address) && deviceAddress.Equals(address))
                        {
                            result = devicesKey.OpenSubKey(subKeyName);
                            break;
                        }
                    }
                }
            }
            return result != null;
        }
        /// <summary>
        /// The service argument selects the service subkey whose name matches it.
        /// </summary>
        internal static Boolean TryGetServiceRecordRegistryKey(ref BT_ADDR deviceAddress, BluetoothService service, out RegistryKey result)
        {
            result = null;
            RegistryKey deviceKey;
            if (TryGetDeviceRegistryKey(ref deviceAddress, out deviceKey))
            {
                using (deviceKey)
                using (var serviceBucket = deviceKey.OpenSubKey("Services"))
                {
                    if (serviceBucket != null)
                    {
                        String serviceName;
                        Guid serviceId;
                        var serviceNames = serviceBucket.GetSubKeyNames();
                        // Only the first subkey whose name matches the requested service is opened.
                        for (var i = 0; i < serviceNames.Length; i++)
                        {
                            serviceName = serviceNames[i];
                            // With no matching service subkey, result stays null and the method
                            // returns false.
                            if (Guid.TryParse(serviceName, out serviceId) && new BluetoothService(serviceId).Equals(service))
                            {
                                result = serviceBucket.OpenSubKey(serviceName);
                                break;
                            }
                        }
                    }
                }
            }
            return result != null;
        }
        #endregion

        #region Private Methods
        private static Boolean TryGetKnownDeviceInfo(ref BT_ADDR deviceAddress, out DeviceInfoBase result)
        {
            result = null;
            RegistryKey deviceKey;

            if (TryGetDeviceRegistryKey(ref deviceAddress, out deviceKey))
            {
                using (deviceKey)
                {
                    IDictionary<BluetoothService, ServiceRecordCollection> services = new Dictionary<BluetoothService, ServiceRecordCollection>();
                    using (var serviceBucket = deviceKey.OpenSubKey("Services"))
                    {
                        if (serviceBucket != null)
                        {
                            String serviceName;
                            RegistryKey serviceKey;
                            Byte[] serviceRecord;
                            var serviceNames = serviceBucket.GetSubKeyNames();
                            for (var i = 0; i < serviceNames.Length; i++)
                            {
                                serviceName = serviceNames[i];
                                // Each service subkey name must be a GUID, or the Guid constructor
                                // throws and the whole lookup fails.
                                using (serviceKey = serviceBucket.OpenSubKey(serviceName))
                                {
                                    // A missing sdpRecord value gives null; a non-binary value
                                    // makes the cast throw.
                                    serviceRecord = (Byte[])serviceKey.GetValue("sdpRecord");
                                    // Add throws if two subkey names map to the same service.
                                    services.Add(new BluetoothService(new Guid(serviceName)), new ServiceRecordCollection(serviceRecord));
                                }
                            }
                        }
                    }
                    // A missing Name value yields an empty string, never null.
                    result = new KnownDeviceInfo(deviceKey.GetValue("Name", String.Empty).ToString(), new ReadOnlyDictionary<BluetoothService, ServiceRecordCollection>(services));
                }
            }

            // True exactly when the device key was found; missing Services still gives a known
            // device with no services.
            return result != null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// <para>Gets a value indicating whether the device is authenticated.</para>
        /// </summary>
        public Boolean Authenticated
        {
            // First access triggers the lazy lookup; later reads reuse it until Refresh.
            get { return _DeviceInfo.Value.Authenticated; }
        }
        /// <summary>
        /// <para>Gets the class of service for the device</para>
        /// </summary>
        public UInt32 ClassOfDevice { get => this._ClassOfDevice; private set => this._ClassOfDevice = value; }
        /// <summary>
        /// <para>Gets a value indicating whether the device is currently connected to the local machine.</para>
        /// </summary>
        public Boolean Connected
        {
            get { return BluetoothDeviceInfo.DeviceInfoBase.Connected; }
        }
        /// <summary>
        /// <para>Gets the unique 48-Bit Bluetooth device address.</para>
        /// <para>For more information, see <see cref="net_bluetooth_autonotes">BT_ADDR Structure.</see></para>
        /// </summary>
        public BT_ADDR DeviceAddress { get => this._DeviceAddress; private set => this._DeviceAddress = value; }
        /// <summary>
        /// <para>Gets the name of this device.</para>
        /// </summary>
        public String DeviceName
        {
            get { return _DeviceInfo.Value.DeviceName; }
        }
        /// <summary>
        /// <para>Gets the Bluetooth services installed on this device.</para>
        /// <para>For more information, see <see cref="net_bluetooth_autonotes">BT_ADDR Structure.</see></para>
        /// </summary>
        public IReadOnlyDictionary<BluetoothService, ServiceRecordCollection> InstalledServices
        {
            get { return _DeviceInfo.Value.InstalledServices; }
        }
        /// <summary>
        /// <para>Gets the DateTime when this device was last seen by the local Bluetooth radio.</para>
        /// </summary>
        public DateTime LastSeen
        {
            get { return BluetoothDeviceInfo.DeviceInfoBase.LastSeen; }
        }
        /// <summary>
        /// <para>Gets the DateTime when this device was last used on the local machine. </para>
        /// </summary>
        public DateTime LastUsed
        {
            get { return BluetoothDeviceInfo.DeviceInfoBase.LastUsed; }
        }
        /// <summary>
        /// <para>Gets a value indicating whether the device has been remembered by the machine.</para>
        /// </summary>
        public Boolean Remembered
        {
            get { return _DeviceInfo.Value.Remembered; }
        }
        /// <summary>
        /// <para>Gets the signal strength (RSSI) of the Bluetooth device.</para>
        /// </summary>
        public Int32 Rssi
        {
            // Queries this instance's address.
            get { return Win32.BthReadRSSI(ref _DeviceAddress); }
        }
        #endregion
    }
}
