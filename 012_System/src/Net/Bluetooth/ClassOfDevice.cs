/*
 * Wraps a raw Bluetooth class-of-device value and derives the device and service classes from it
 * by masking and shifting. Equality and hashing use only Value.
 */
using System;

namespace System.Net.Bluetooth
{
    [Serializable]
    public sealed class ClassOfDevice : IEquatable<ClassOfDevice>
    {
        public DeviceClass Device
        {
            get
            {
                // The mask 0x1FFC keeps bits 2 to 12, major plus minor class. For Value 0x5A020C
                // this gives 0x20C, MajorDevice (mask 0x1F00) gives 0x200, and Service gives
                // 0x2D0.
                return (DeviceClass)(Value & 0x1ffc);
            }
        }

        public DeviceClass MajorDevice
        {
            get
            {
                return (DeviceClass)(Value & 0x1F00);
            }
        }

        public ServiceClass Service
        {
            get
            {
                // Everything above bit 12 shifts down, including any bits above 23.
                return (ServiceClass)(Value >> 13);
            }
        }

        public uint Value { get; private set; }

        public ClassOfDevice(uint cod)
        {
            Value = cod;
        }

        public ClassOfDevice(
                DeviceClass device,
                ServiceClass service)
        {
            // Device is not masked, so any device bits at 13 or above merge into the service bits
            // through the OR.
            uint serv = ((uint)service) << 13;
            Value = ((uint)device) | (serv);
        }

        public
        bool Equals(ClassOfDevice other)
        {
            if (other == null) return false;
            return Value == other.Value;
        }

        public
        override
        bool Equals(object obj)
        {
            return Equals(obj as ClassOfDevice);
        }

        public
        override
        int GetHashCode()
        {
            return Convert.ToInt32(Value);
        }

        public
        override
        string ToString()
        {
            // Example: 0x5A020C.
            return string.Format("0x{0:X}", Value);
        }
    }
}
