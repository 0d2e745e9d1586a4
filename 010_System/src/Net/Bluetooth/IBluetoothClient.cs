using System.Collections.Generic;
using System.Net.Sockets;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// An RFCOMM client of one Bluetooth stack, made by <see cref="BluetoothClient.Create()"/>.
    /// </summary>
    public interface IBluetoothClient : IDisposable
    {
        /// <summary>True once <see cref="Connect"/> has reached the remote service.</summary>
        bool Connected { get; }

        /// <summary>The byte stream of the connection; valid only while connected.</summary>
        NetworkStream Stream { get; }

        void Connect(BluetoothEndPoint remoteEP);

        void Close();

        IEnumerable<IBluetoothDeviceInfo> DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly);
    }
}
