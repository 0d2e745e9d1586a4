using System;

namespace System.Net.Bluetooth.Protocols.IrDA
{
    /// <summary>
    /// Describes all information known about an IrDA device.
    /// </summary>
    public class IrDADeviceInfo
    {
        /// <summary>
        /// Gets the character set used by the device.
        /// </summary>
        public IrDACharacterSet CharacterSet { get; private set; }

        /// <summary>
        /// Gets the unique Identifier of the device.
        /// </summary>
        public IrDAAddress DeviceAddress { get; private set; }

        /// <summary>
        /// Gets the unique Identifier of the device.
        /// </summary>
        [Obsolete("Use the DeviceAddress property to access the device Address.", false)]
        public byte[] DeviceId { get { return DeviceAddress.ToByteArray(); } }

        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// Gets the device hints.
        /// </summary>
        /// <remarks>
        /// Hints contain information about the support of different services.<para/>
        /// Hints are there just for informational purposes and are only advertised by the IrDA stack.
        /// If an application want to know whether a specific service is supported on the device, it
        /// has to query the device directly
        /// </remarks>
        public IrDAHints Hints { get; private set; }

        /// <summary>
        /// Only code in this assembly creates instances, and every value set here is fixed
        /// afterwards.
        /// </summary>
        internal IrDADeviceInfo(IrDAAddress id, string name, IrDAHints hints, IrDACharacterSet charset)
        {
            this.DeviceAddress = id;
            this.DeviceName = name;
            this.Hints = hints;
            this.CharacterSet = charset;
        }

        public override bool Equals(object obj)
        {
            var other = obj as IrDADeviceInfo;
            // Equality depends only on the address, so two reports of one device with different
            // names or hints compare equal. Any other object falls back to reference equality.
            return other != null ? this.DeviceAddress.Equals((object)other.DeviceAddress) : base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Hashes the address alone, matching Equals.
            return this.DeviceAddress.GetHashCode();
        }
    }
}
