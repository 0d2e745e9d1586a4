/*
 * Holds a Bluetooth device address as a 48-bit value in a long, and converts it to and from the
 * native BT_ADDR and hex text. Parsing goes through BT_ADDR.TryParse and wraps its 64-bit result.
 * Every path to an instance runs the masking constructor, so equality and hashing compare only the
 * 48 address bits.
 */
using System.Globalization;
using System.Native;

namespace System.Net.Bluetooth
{
    /// <summary>
    /// A 48-bit Bluetooth device address, the managed face of <see cref="BT_ADDR"/>.
    /// </summary>
    public sealed class BluetoothAddress : IEquatable<BluetoothAddress>
    {
        private readonly long _Value;

        public BluetoothAddress(long address)
        {
            // Keeps only the low 48 bits. For example, -1 becomes 0xFFFFFFFFFFFF, and
            // 0x1000000000001 becomes 1.
            _Value = address & 0xFFFFFFFFFFFFL;
        }

        public long ToInt64()
        {
            return _Value;
        }

        /// <summary>
        /// Reads twelve hex digits, with or without ':' or '-' between the bytes.
        /// </summary>
        public static bool TryParse(string value, out BluetoothAddress result)
        {
            BT_ADDR address;
            result = BT_ADDR.TryParse(value, out address) ? new BluetoothAddress(address.ToInt64()) : null;
            return result != null;
        }

        public static BluetoothAddress Parse(string value)
        {
            // The null check comes first so that null is reported as ArgumentNullException before
            // it can reach TryParse.
            if (value == null)
                throw new ArgumentNullException("value");

            BluetoothAddress result;
            if (!TryParse(value, out result))
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "'{0}' is not a Bluetooth address", value));
            return result;
        }

        public static implicit operator BluetoothAddress(BT_ADDR address)
        {
            return new BluetoothAddress(address.ToInt64());
        }

        public static explicit operator BT_ADDR(BluetoothAddress address)
        {
            return new BT_ADDR(address.ToInt64());
        }

        public bool Equals(BluetoothAddress other)
        {
            // Here != is a reference test, since the class overloads no operators, so Equals does
            // not recurse.
            return other != null && _Value == other._Value;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BluetoothAddress);
        }

        public override int GetHashCode()
        {
            return _Value.GetHashCode();
        }

        /// <summary>
        /// Twelve hex digits; format "C" puts a colon between the bytes.
        /// </summary>
        public string ToString(string format)
        {
            // X12 always yields exactly twelve digits because the masked value is at most
            // 0xFFFFFFFFFFFF. Any format other than "C", including null, returns the digits bare.
            var digits = _Value.ToString("X12", CultureInfo.InvariantCulture);
            if (format != "C")
                return digits;

            var result = new Text.StringBuilder(17);
            // Pairs of digits are joined by colons, so 001122334455 becomes 00:11:22:33:44:55.
            // That is 17 characters, the builder's initial capacity.
            for (int i = 0; i < 12; i += 2)
            {
                if (i > 0)
                    result.Append(':');
                result.Append(digits, i, 2);
            }
            return result.ToString();
        }

        public override string ToString()
        {
            return ToString(null);
        }
    }
}
