using System;
using System.Globalization;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// Represents the class of device reported by a Bluetooth device.
    /// </summary>
    /// <seealso href="http://www.bluetooth.org/foundry/assignnumb/document/baseband"/>
    /// <seealso cref="Device"/>
    /// <seealso cref="Service"/>
    [Serializable]
    public sealed class ClassOfDevice : IEquatable<ClassOfDevice>
    {
        /// <summary>
        /// Gets the device component of the class of device.
        /// </summary>
        /// <seealso href="http://www.bluetooth.org/foundry/assignnumb/document/baseband"/>
        public DeviceClass Device
        {
            // Keeps bits 2 to 12, so 0x5A020C gives 0x20C. Bits 0 and 1 are dropped.
            get { return (DeviceClass)(Value & 0x1FFC); }
        }

        /// <summary>
        /// Gets the major device component of the class of device.
        /// </summary>
        /// <seealso href="http://www.bluetooth.org/foundry/assignnumb/document/baseband"/>
        public DeviceClass MajorDevice
        {
            // Keeps bits 8 to 12 only, so 0x5A020C gives 0x200.
            get { return (DeviceClass)(Value & 0x1F00); }
        }

        /// <summary>
        /// Gets the service component of the class of device.
        /// </summary>
        /// <seealso href="http://www.bluetooth.org/foundry/assignnumb/document/baseband"/>
        public ServiceClass Service
        {
            // Takes everything from bit 13 up, so 0x5A020C >> 13 is 0x2D0.
            get { return (ServiceClass)(Value >> 13); }
        }

        /// <summary>
        /// Retrieves an unsigned integer representation of the 24-bit class of device.
        /// </summary>
        /// <seealso href="http://www.bluetooth.org/foundry/assignnumb/document/baseband"/>
        public uint Value { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ClassOfDevice class based
        /// on a specified unsigned integer representation of a 24-bit class of device.
        /// </summary>
        /// <seealso href="http://www.bluetooth.org/foundry/assignnumb/document/baseband"/>
        public ClassOfDevice(uint cod)
        {
            // Stored as given, with bits above 23 not masked off.
            this.Value = cod;
        }

        /// <summary>
        /// Initializes a new instance of the ClassOfDevice class based
        /// on specified DeviceClass and ServiceClass enumerated values.
        /// </summary>
        /// <seealso href="http://www.bluetooth.org/foundry/assignnumb/document/baseband"/>
        public ClassOfDevice(DeviceClass device, ServiceClass service)
        {
            // Neither part is masked, so any device bits at 13 or above merge into the service
            // field. For example, device 0x20C with service 0x2D0 gives 0x5A020C.
            uint productAndMinorDevice = (uint)device;
            uint serviceAndType = (uint)service << 13;
            this.Value = productAndMinorDevice | serviceAndType;
        }
        #region IEquatable Members

        public bool Equals(ClassOfDevice other)
        {
            if (other == null) return false;
            return Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ClassOfDevice);
        }

        public override int GetHashCode()
        {
            // Convert.ToInt32 throws OverflowException for values above int.MaxValue, but every
            // 24-bit value fits.
            return Convert.ToInt32(Value);
        }

        public override string ToString()
        {
            // Hex with no padding, e.g. 0x5A020C, or 0x0 for zero.
            return string.Format(CultureInfo.InvariantCulture, "0x{0:X}", Value);
        }

        #endregion
    }
}
