using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth
{
    /// <summary>
    /// Used to confirm that two <seealso cref="CachedBluetoothDeviceInfo"/> objects
    /// represent the same authenticated device
    /// </summary>
    internal class CachedBluetoothDeviceInfoEqualityComparer : IEqualityComparer<CachedBluetoothDeviceInfo>
    {
        /// <summary>
        /// Compare the device addresses
        /// </summary>
        public bool Equals(CachedBluetoothDeviceInfo x, CachedBluetoothDeviceInfo y)
        {
            // Two nulls are equal; a null and a non-null are never equal; otherwise only the
            // device addresses are compared.
            return x != null ? (y != null ? (x.DeviceAddress.Equals(y.DeviceAddress)) : (false)) : (y != null ? (false) : (true));
        }

        /// <summary>
        /// Return the hash code for the device address
        /// </summary>
        public int GetHashCode(CachedBluetoothDeviceInfo obj)
        {
            // Unlike Equals, a null argument is not handled here.
            return obj.DeviceAddress.GetHashCode();
        }
    }
}
