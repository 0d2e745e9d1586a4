// Stand-in for the Bluetooth stack (System.Net.Bluetooth.Stacks.IBluetoothFactory) of a machine
// with a radio that is on: each RFCOMM client's connection runs over a loopback TCP socket to
// 127.0.0.1:Port (for example Stubs.Rw420Printer.Rw420PrinterHost) in place of the paired device.
// Put in force with BluetoothFactory.Factory = new LoopbackBluetoothFactory(port).
using System.Collections.Generic;
using System.Net;
using System.Net.Bluetooth;
using System.Net.Bluetooth.Stacks;
using System.Net.Sockets;

namespace Stubs.BluetoothLoopback
{
    public sealed class LoopbackBluetoothFactory : IBluetoothFactory, IBluetoothRadio
    {
        public LoopbackBluetoothFactory(int port)
        {
            Port = port;
        }

        public int Port { get; private set; }

        public BluetoothAddress LocalAddress => new BluetoothAddress(0x00A0963F0001);

        public RadioMode Mode => RadioMode.Connectable;

        public IBluetoothClient GetBluetoothClient() => new LoopbackBluetoothClient(Port);

        public IBluetoothClient GetBluetoothClient(BluetoothEndPoint localEP) => new LoopbackBluetoothClient(Port);

        public IBluetoothRadio GetPrimaryRadio() => this;

        public IBluetoothRadio[] GetAllRadios() => new IBluetoothRadio[] { this };
    }

    internal sealed class LoopbackBluetoothClient : IBluetoothClient
    {
        private readonly TcpClient _Client = new TcpClient();
        private readonly int _Port;

        public LoopbackBluetoothClient(int port)
        {
            _Port = port;
        }

        public bool Connected => _Client.Connected;

        public NetworkStream Stream => _Client.GetStream();

        /// <summary>Whatever device and service are asked for, the host on the loopback port answers.</summary>
        public void Connect(BluetoothEndPoint remoteEP) => _Client.Connect(IPAddress.Loopback, _Port);

        public IEnumerable<IBluetoothDeviceInfo> DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly) => new IBluetoothDeviceInfo[0];

        public void Close() => _Client.Close();

        public void Dispose() => _Client.Close();
    }
}
