/*
 * Immutable set of inputs for a service discovery: a device address, a service and a search scope,
 * all fixed at construction.
 */
using System;

namespace System.Net.Bluetooth.Protocols.Sdp
{
    internal sealed class ServiceDiscoveryParams
    {
        internal readonly BluetoothAddress Address;
        internal readonly BluetoothService Service;
        internal readonly SdpSearchScope SearchScope;


        internal ServiceDiscoveryParams(BluetoothAddress address, BluetoothService service,
            SdpSearchScope searchScope)
        {
            Address = address;
            Service = service;
            // Only None and ServiceClassOnly are accepted and any other scope throws
            // ArgumentException, while address and service are stored without checks.
            if ((searchScope != SdpSearchScope.None)
                && (searchScope != SdpSearchScope.ServiceClassOnly))
            {
                throw new ArgumentException(
                    "Unrecognized value for SdpSearchScope enum.",
                    "searchScope");
            }
            SearchScope = searchScope;
        }
    }
}
