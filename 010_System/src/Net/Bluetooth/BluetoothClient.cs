namespace System.Net.Bluetooth
{
    /// <summary>
    /// BluetoothClient is a class to create Bluetooth clients and discover Bluetooth devices.
    /// </summary>
    public static class BluetoothClient
    {
        #region factory methods
        /// <summary>
        /// Create an IBluetoothClient.
        /// </summary>
        /// <returns>A new Bluetooth client.</returns>
        public static IBluetoothClient Create()
        {
            // The cast picks the factory overload over the endpoint overload, and null falls back
            // to the shared default factory.
            return Create((Stacks.IBluetoothFactory)null);
        }

        /// <summary>
        /// Create an IBluetoothClient.
        /// </summary>
        /// <param name="localEp">The bluetooth endpoint that represents the adapater for outgoing connections. Just need to specify address, not port.</param>
        /// <returns>A new Bluetooth client.</returns>
        public static IBluetoothClient Create(BluetoothEndPoint localEp)
        {
            // The cast keeps the null from matching another overload, and null here selects the
            // shared default factory.
            return Create((Stacks.IBluetoothFactory)null, localEp);
        }

        internal static IBluetoothClient Create(Stacks.IBluetoothFactory factory)
        {
            // A null factory uses Stacks.BluetoothFactory.Factory, which lets tests or callers
            // swap in their own stack.
            return (factory ?? Stacks.BluetoothFactory.Factory).GetBluetoothClient();
        }

        internal static IBluetoothClient Create(Stacks.IBluetoothFactory factory, BluetoothEndPoint localEp)
        {
            return (factory ?? Stacks.BluetoothFactory.Factory).GetBluetoothClient(localEp);
        }

        #endregion

        #region discovery
        /// <summary>
        /// Discover up to 255 authenticated, remembered and unknown BT devices.
        /// </summary>
        /// <returns>Enumeration of up to 255 bluetooth devices.</returns>
        public static System.Collections.Generic.IEnumerable<IBluetoothDeviceInfo> DiscoverDevices()
        {
            // Asks for up to 255 devices of all three kinds, without limiting the search to
            // discoverable devices.
            return DiscoverDevices(255, true, true, true, false);
        }

        /// <summary>
        /// Discover up to maxDevices authenticated, remembered and unknown BT devices.
        /// </summary>
        /// <param name="maxDevices">The maximum number of devices to discover.</param>
        /// <returns>Enumeration of up to maxDevices bluetooth devices.</returns>
        public static System.Collections.Generic.IEnumerable<IBluetoothDeviceInfo> DiscoverDevices(int maxDevices)
        {
            return DiscoverDevices(maxDevices, true, true, true, false);
        }

        /// <summary>
        /// Discover up to maxDevices authenticated, remembered and unknown BT devices.
        /// </summary>
        /// <param name="maxDevices">The maximum number of devices to discover.</param>
        /// <param name="authenticated">True, to return authenticated Bluetooth devices.</param>
        /// <param name="remembered">True, to return remembered Bluetooth devices.</param>
        /// <param name="unknown">True, to return unknown Bluetooth devices.</param>
        /// <returns>Enumeration of up to maxDevices bluetooth devices.</returns>
        public static System.Collections.Generic.IEnumerable<IBluetoothDeviceInfo> DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown)
        {
            return DiscoverDevices(maxDevices, authenticated, remembered, unknown, false);
        }

        /// <summary>
        /// This is an iterator, so the client is created only when enumeration starts and is
        /// disposed when enumeration ends or is abandoned by a foreach. A caller that calls
        /// GetEnumerator and never disposes it keeps the client open.
        /// </summary>
        static System.Collections.Generic.IEnumerable<IBluetoothDeviceInfo> DiscoverDevices(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly)
        {
            using (var client = Create())
            {
                // Results stream one at a time while the client is still open; copying to a list
                // first would change when the client is disposed.
                foreach (var info in client.DiscoverDevices(maxDevices, authenticated, remembered, unknown, discoverableOnly))
                    yield return info;
            }
        }

        /// <summary>
        /// Discover up to 255 authenticated, remembered and unknown BT devices.
        /// </summary>
        /// <param name="client">The <see cref="IBluetoothClient"/> to discover devices on</param>
        /// <returns>Enumeration of up to 255 bluetooth devices.</returns>
        public static System.Collections.Generic.IEnumerable<IBluetoothDeviceInfo> DiscoverDevices(this IBluetoothClient client)
        {
            // Checked before the call because an extension method can be invoked on a null
            // reference without an immediate NullReferenceException.
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            // Goes through the five-argument extension overload, which checks null again before
            // discovery.
            return DiscoverDevices(client, 255, true, true, true);
        }

        /// <summary>
        /// Discover up to maxDevices authenticated, remembered and unknown BT devices.
        /// </summary>
        /// <param name="client">The <see cref="IBluetoothClient"/> to discover devices on</param>
        /// <param name="maxDevices">The maximum number of devices to discover.</param>
        /// <returns>Enumeration of up to maxDevices bluetooth devices.</returns>
        public static System.Collections.Generic.IEnumerable<IBluetoothDeviceInfo> DiscoverDevices(this IBluetoothClient client, int maxDevices)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            return client.DiscoverDevices(maxDevices, true, true, true, false);
        }

        /// <summary>
        /// Discover up to maxDevices authenticated, remembered and unknown BT devices.
        /// </summary>
        /// <param name="client">The <see cref="IBluetoothClient"/> to discover devices on</param>
        /// <param name="maxDevices">The maximum number of devices to discover.</param>
        /// <param name="authenticated">True, to return authenticated Bluetooth devices.</param>
        /// <param name="remembered">True, to return remembered Bluetooth devices.</param>
        /// <param name="unknown">True, to return unknown Bluetooth devices.</param>
        /// <returns>Enumeration of up to maxDevices bluetooth devices.</returns>
        public static System.Collections.Generic.IEnumerable<IBluetoothDeviceInfo> DiscoverDevices(this IBluetoothClient client, int maxDevices, bool authenticated, bool remembered, bool unknown)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            return client.DiscoverDevices(maxDevices, authenticated, remembered, unknown, false);
        }

        /// <summary>
        /// Discover bluetooth devices which are currently in radio range.
        /// </summary>
        /// <returns>List of discovered <see cref="IBluetoothDeviceInfo"/></returns>
        public static System.Collections.Generic.IEnumerable<IBluetoothDeviceInfo> DiscoverDevicesInRange()
        {
            // The three kind filters are false and discoverableOnly is true, so only devices
            // answering the radio inquiry are requested, not stored or paired ones.
            return DiscoverDevices(255, false, false, false, true);
        }

        /// <summary>
        /// Discover bluetooth devices which are currently in radio range.
        /// </summary>
        /// <param name="client">The <see cref="IBluetoothClient"/> to discover devices on</param>
        /// <returns>List of discovered <see cref="IBluetoothDeviceInfo"/></returns>
        public static System.Collections.Generic.IEnumerable<IBluetoothDeviceInfo> DiscoverDevicesInRange(this IBluetoothClient client)
        {
            if (client == null)
            {
                throw new ArgumentNullException("client");
            }

            // This client is not disposed here; the caller keeps ownership of it.
            return client.DiscoverDevices(255, false, false, false, true);
        }

        #endregion
    }
}
