using System.Net.Bluetooth.ServiceRecords;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// A remote device as a stack reports it from a discovery.
    /// </summary>
    public interface IBluetoothDeviceInfo
    {
        BluetoothAddress DeviceAddress { get; }

        string DeviceName { get; set; }

        ClassOfDevice ClassOfDevice { get; }

        bool Authenticated { get; }

        bool Remembered { get; }

        bool Connected { get; }

        IBluetoothServiceInfo[] InstalledServices { get; }

        void Refresh();
    }

    /// <summary>
    /// The stack's side of a device record: discoveries of one device are merged into one record.
    /// </summary>
    internal interface IBluetoothDeviceInfoInternal : IBluetoothDeviceInfo, IEquatable<IBluetoothDeviceInfoInternal>
    {
        void Merge(IBluetoothDeviceInfoInternal other);

        void SetDiscoveryTime(DateTime value);
    }
}

namespace System.Net.Bluetooth.ServiceRecords
{
    /// <summary>
    /// One service installed on a remote device, with its SDP records.
    /// </summary>
    public interface IBluetoothServiceInfo
    {
        BluetoothService ServiceType { get; }

        ServiceRecord[] ServiceRecords { get; }

        void SetServiceState(bool state);
    }
}
