/*
 * Describes one service on a remote device, identified by the device address and a service UUID.
 * Its SDP records are fetched from Win32 and parsed only when ServiceRecords is first read, then
 * cached by OnDemand. SetServiceState asks the system to enable or disable the service for that
 * device.
 */
using System.Native;
using System.Net.Bluetooth.ServiceRecords;
using System.Runtime.InteropServices;

namespace System.Net.Bluetooth.Stacks.Msft
{
    internal class MsftBluetoothServiceInfo
        : IBluetoothServiceInfo
    {
        #region Constructors

        public MsftBluetoothServiceInfo(
            BluetoothAddress deviceAddress,
            BluetoothService service)
        {
            // The address is assigned before the null check. The thrown exception still stops
            // construction.
            _DeviceAddress = deviceAddress;
            if(deviceAddress == null) {
                throw new ArgumentNullException("deviceAddress");
            }

            ServiceType = service;
            // The lambda reads the fields when first evaluated, not when the object is
            // constructed.
            _ServiceRecords = new OnDemand<ServiceRecord[]>(
                () => GetServiceRecords(
                    _DeviceAddress,
                    ServiceType));
        }

        #endregion
        #region OnDemand retrieval & parsing

        private static ServiceRecord[] GetServiceRecords(BluetoothAddress deviceAddress, BluetoothService service)
        {
            // Each raw byte array becomes one parsed record, in the same order. A parse failure
            // propagates out of the first ServiceRecords read.
            byte[][] rawRecords = Win32.BluetoothGetRawServiceRecords((BT_ADDR)deviceAddress, service.Uuid);
            ServiceRecord[] records = new ServiceRecord[rawRecords.Length];
            for(int i = 0; i < rawRecords.Length; ++i) {
                records[i] = ServiceRecord.Parse(rawRecords[i]);
            }

            return records;
        }

        private readonly BluetoothAddress _DeviceAddress;
        private OnDemand<ServiceRecord[]> _ServiceRecords;

        public ServiceRecord[] ServiceRecords { get { return _ServiceRecords.Value; } }

        #endregion

        public BluetoothService ServiceType { get; private set; }

        #region Methods

        public void SetServiceState(bool state)
        {
            BT_ADDR bta = (BT_ADDR)_DeviceAddress;
            Guid serviceClass = ServiceType.Uuid;
            // A null radio handle is passed. The flag is converted to 1 to enable or 0 to disable.
            Win32.BluetoothSetServiceState((SafeHandle)null, ref bta, ref serviceClass, state ? 1 : 0);
        }

        public override string ToString()
        {
            return ServiceType.Name;
        }

        #endregion
    }
}
