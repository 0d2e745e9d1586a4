/*
 * Implements the Bluetooth factory on Windows sockets. Clients wrap an RFCOMM socket, and radios
 * query the Win32 helpers each time a property is read. The radios handed out keep no handle;
 * their properties open the primary radio handle and release it on each read. A client owns its
 * socket, and once Stream is read it also owns a NetworkStream that owns the same socket, so
 * Dispose releases both.
 */
using System.Collections.Generic;
using System.Linq;
using System.Native;
using System.Net.Sockets;

namespace System.Net.Bluetooth.Stacks.Msft
{
    /// <summary>
    /// The Windows stack: RFCOMM sockets of address family AF_BTH, radios through bthprops.
    /// </summary>
    internal sealed class SocketBluetoothFactory : IBluetoothFactory
    {
        public IBluetoothClient GetBluetoothClient()
        {
            return new SocketBluetoothClient(null);
        }

        public IBluetoothClient GetBluetoothClient(BluetoothEndPoint localEP)
        {
            return new SocketBluetoothClient(localEP);
        }

        public IBluetoothRadio GetPrimaryRadio()
        {
            // The primary radio handle is opened and disposed before returning, so the returned
            // radio holds nothing open. Any exception from opening the handle is thrown from this
            // call.
            using (Win32.BluetoothPrimaryRadioHandle)
            {
                return new SocketBluetoothRadio();
            }
        }

        public IBluetoothRadio[] GetAllRadios()
        {
            // Yields at most one radio, standing for the primary, however many entries
            // BluetoothAllRadios lists. An empty list gives an empty array.
            return Win32.BluetoothAllRadios.Length > 0 ? new IBluetoothRadio[] { new SocketBluetoothRadio() } : new IBluetoothRadio[0];
        }
    }

    /// <summary>
    /// The primary radio; each read asks the stack again.
    /// </summary>
    internal sealed class SocketBluetoothRadio : IBluetoothRadio
    {
        public BluetoothAddress LocalAddress
        {
            get { return new BluetoothAddress(Win32.BluetoothPrimaryRadio.Address); }
        }

        public RadioMode Mode
        {
            get
            {
                using (var hRadio = Win32.BluetoothPrimaryRadioHandle)
                {
                    // Discoverable is checked first and takes precedence. A radio that is neither
                    // discoverable nor connectable is reported as PowerOff.
                    if (Win32.BluetoothIsDiscoverable(hRadio))
                        return RadioMode.Discoverable;
                    return Win32.BluetoothIsConnectable(hRadio) ? RadioMode.Connectable : RadioMode.PowerOff;
                }
            }
        }
    }

    /// <summary>
    /// An RFCOMM stream socket (BTHPROTO_RFCOMM = 3).
    /// </summary>
    internal sealed class SocketBluetoothClient : IBluetoothClient
    {
        private const ProtocolType BTHPROTO_RFCOMM = (ProtocolType)3;

        private readonly Socket _Socket;
        private NetworkStream _Stream;

        public SocketBluetoothClient(BluetoothEndPoint localEP)
        {
            // The socket exists from construction. It is bound to localEP only when one is given;
            // otherwise the system picks the local endpoint at Connect.
            _Socket = new Socket(BluetoothEndPoint.AddressFamilyBluetooth, SocketType.Stream, BTHPROTO_RFCOMM);
            if (localEP != null)
                _Socket.Bind(localEP);
        }

        public bool Connected
        {
            get { return _Socket.Connected; }
        }

        public NetworkStream Stream
        {
            get
            {
                if (!_Socket.Connected)
                    throw new InvalidOperationException("The client is not connected.");
                // The stream is created once and then reused. Passing true for ownsSocket ties the
                // socket to the stream, so disposing the stream also closes the socket.
                return _Stream ?? (_Stream = new NetworkStream(_Socket, true));
            }
        }

        public void Connect(BluetoothEndPoint remoteEP)
        {
            if (remoteEP == null)
                throw new ArgumentNullException("remoteEP");
            _Socket.Connect(remoteEP);
        }

        public IEnumerable<IBluetoothDeviceInfo> DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        {
            // ToArray runs the enumeration now, so the native query happens during this call
            // rather than when the caller iterates.
            return Win32.BthEnumerateAddresses(maxDevices, authenticated, remembered, unknown, discoverableOnly)
                .Select(x => (IBluetoothDeviceInfo)new MsftBluetoothDeviceInfo(new BluetoothAddress(x.ToInt64())))
                .ToArray();
        }

        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (_Stream != null)
                _Stream.Dispose();
            // The stream, if it was ever created, is disposed first. The socket is closed either
            // way, which covers clients whose Stream was never read.
            _Socket.Close();
        }
    }
}
