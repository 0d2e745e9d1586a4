using System.Globalization;
using System.Net.Sockets;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// A remote Bluetooth service: the device address, the service class and, when known, the
    /// RFCOMM channel. Serialized as the Winsock SOCKADDR_BTH (ws2bth.h, packed, 30 bytes).
    /// </summary>
    public class BluetoothEndPoint : EndPoint
    {
        /// <summary>AF_BTH.</summary>
        internal const AddressFamily AddressFamilyBluetooth = (AddressFamily)32;

        private const int SOCKADDR_BTH_SIZE = 30;

        /// <summary>No channel given: the stack looks the service up by its class through SDP.</summary>
        private const int NO_PORT = -1;

        public BluetoothEndPoint(BluetoothAddress address, BluetoothService service)
            : this(address, service, NO_PORT)
        {
        }

        public BluetoothEndPoint(BluetoothAddress address, BluetoothService service, int port)
        {
            if (address == null)
                throw new ArgumentNullException("address");
            if (service == null)
                throw new ArgumentNullException("service");

            Address = address;
            Service = service;
            Port = port;
        }

        public BluetoothAddress Address { get; private set; }

        public BluetoothService Service { get; private set; }

        /// <summary>The RFCOMM channel, or -1 when the service class alone names the endpoint.</summary>
        public int Port { get; private set; }

        public override AddressFamily AddressFamily
        {
            get { return AddressFamilyBluetooth; }
        }

        public override SocketAddress Serialize()
        {
            var result = new SocketAddress(AddressFamilyBluetooth, SOCKADDR_BTH_SIZE);
            var address = BitConverter.GetBytes(Address.ToInt64());
            for (int i = 0; i < 8; i++)
                result[2 + i] = address[i];
            var service = Service.ToByteArray();
            for (int i = 0; i < 16; i++)
                result[10 + i] = service[i];
            // Channel 0 lets the stack find the channel from the service class.
            var port = BitConverter.GetBytes(Port == NO_PORT ? 0 : Port);
            for (int i = 0; i < 4; i++)
                result[26 + i] = port[i];
            return result;
        }

        public override EndPoint Create(SocketAddress socketAddress)
        {
            if (socketAddress == null)
                throw new ArgumentNullException("socketAddress");

            var bytes = new byte[SOCKADDR_BTH_SIZE];
            for (int i = 0; i < bytes.Length && i < socketAddress.Size; i++)
                bytes[i] = socketAddress[i];
            var service = new byte[16];
            Array.Copy(bytes, 10, service, 0, 16);
            var port = BitConverter.ToInt32(bytes, 26);
            return new BluetoothEndPoint(new BluetoothAddress(BitConverter.ToInt64(bytes, 2)), new BluetoothService(new Guid(service)), port == 0 ? NO_PORT : port);
        }

        /// <summary>The address, then the channel when one is given, else the service class.</summary>
        public override string ToString()
        {
            return Port == NO_PORT
                ? string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Address, Service.Uuid.ToString("N"))
                : string.Format(CultureInfo.InvariantCulture, "{0}:{1}", Address, Port);
        }
    }
}
