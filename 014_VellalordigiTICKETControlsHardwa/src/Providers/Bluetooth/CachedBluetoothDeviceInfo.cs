using System;
using System.Native;
using System.Net.Bluetooth;

namespace Vellalor.digiTICKET.Controls.Hardware.Providers.Bluetooth
{
    /// <summary>
    /// This device info class allows us to mark the device as allocated and
    /// similar things so that we can keep track of which device a given
    /// printer pertains to.  
    /// </summary>
    public class CachedBluetoothDeviceInfo : BluetoothDeviceInfo, IEquatable<CachedBluetoothDeviceInfo>
    {
        /// <summary>
        /// A flag to set if this device has been allocated to a given printer
        /// </summary>
        private bool _IsAllocated;

        public bool IsAllocated
        {
            get { return _IsAllocated; }
            // This is set by callers; the monitor's refresh keeps existing instances, so the flag
            // lasts across refreshes.
            set { _IsAllocated = value; }
        }
        
        /// <summary>
        /// The constructor passes the class information from the native code
        /// </summary>
        /// <param name="addressAndCod"></param>
        public CachedBluetoothDeviceInfo(BT_ADDR_COD addressAndCod)
            : base(addressAndCod)
        {
        }

        /// <summary>
        /// Compare this device with another one
        /// </summary>
        public bool Equals(CachedBluetoothDeviceInfo other)
        {
            // Equality is left to the base class, while the hash uses only the address, so the
            // base equality must agree with address matching for the monitor's comparer to work.
            return base.Equals(other);
        }

        /// <summary>
        /// Use the device address for the hash code
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes the 64-bit address value, so devices with the same address fall in the same
            // bucket.
            return DeviceAddress.ToInt64().GetHashCode();
        }
    }
}
