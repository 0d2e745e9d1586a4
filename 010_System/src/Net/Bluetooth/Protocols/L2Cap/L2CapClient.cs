/*
 * Wraps a stack-specific L2CAP client and forwards endpoint, stream, MTU, connect and dispose to
 * it. The public constructor tries the registered Bluetooth factories in order and keeps the first
 * client whose creation does not throw NotImplementedException. If every factory throws that, or
 * there are none, it throws NotSupportedException.
 */
using System.Diagnostics;
using System.IO;
using System.Net.Bluetooth.Stacks;

namespace System.Net.Bluetooth.Protocols.L2Cap
{
    public class L2CapClient
    {
        private readonly IL2CapClient _Client;

        public BluetoothEndPoint RemoteEndPoint
        {
            get { return _Client.RemoteEndPoint; }
        }

        public Stream Stream
        {
            get { return _Client.Stream; }
        }

        public int Mtu
        {
            get { return _Client.Mtu; }
        }

        public L2CapClient()
        {
            IL2CapClient client;

            // Only NotImplementedException moves on to the next factory; any other exception
            // leaves the constructor.
            foreach (var factory in BluetoothFactory.Factories)
            {
                try
                {
                    client = factory.GetL2CapClient();
                    this._Client = client;
                    return;
                }
                catch (NotImplementedException) { }
            }

            throw new NotSupportedException("L2CapClient");
        }

        internal L2CapClient(IBluetoothClient impl)
        {
            // The cast throws InvalidCastException if impl does not also implement IL2CapClient.
            var client = (IL2CapClient)impl;
            this._Client = client;
        }

        [DebuggerStepThrough]
        public void Close()
        {
            // Close and Dispose are interchangeable; both dispose the wrapped client.
            Dispose();
        }

        public void Connect(BluetoothEndPoint remoteEp)
        {
            if (remoteEp == null)
                throw new ArgumentNullException("remoteEp");

            _Client.Connect(remoteEp);
        }

        [DebuggerStepThrough]
        public void Dispose()
        {
            _Client.Dispose();
        }
    }
}
