/*
 * Converts between hex text and bytes. The Parse overloads throw on bad input. The TryParse
 * overloads report failure by returning false, except that the byte-to-text ones throw on null.
 * Text input may start with a lowercase "0x" prefix and must then hold an even number of hex
 * digits, at least two, in either case; byte-to-text output is lowercase. IsHex and FromHex are
 * the digit-level check and conversion that all the overloads share.
 */
using Vellalor.digiTICKET.Utilities.Exceptions;
using System;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Helpers
{
    public static class HexHelper
    {
        public static byte[] Parse(string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return Parse(value.ToCharArray());
        }

        /// <summary>
        /// Null and empty both give "Argument is empty"; a one-character input fails the length
        /// check before the prefix test reads value[1].
        /// </summary>
        public static byte[] Parse(char[] value)
        {
            if (value == null || value.Length == 0)
            {
                throw new ArgumentException("Argument is empty", "value");
            }

            if (value.Length < 2)
            {
                throw new ArgumentException("Invalid length: " + value.Length, "value");
            }

            // Only a lowercase x counts as a prefix: "0X1F" keeps offset 0 and then fails the hex
            // check on 'X'.
            var offset = (value[0] == '0' && value[1] == 'x') ? 2 : 0;
            var count = value.Length - offset; // length without '0x'

            // "0x" alone gives count 0 and "ABC" gives count 3, so both are rejected.
            if (count < 2 || count % 2 != 0)
            {
                throw new ArgumentException("Invalid length: " + value.Length, "value");
            }

            if (!value.Skip(offset).All(x => IsHex(x)))
            {
                throw new ArgumentException("Invalid hex value: " + new string(value), "value");
            }

            var result = new byte[count / 2];
            for (var i = 0; i < count; i += 2)
            {
                // Each pair of digits forms one byte, high digit first: "0x1F" gives (1 << 4) | 15
                // = 31.
                result[i / 2] = (byte)(FromHex(value[i + offset]) << 4 | FromHex(value[i + offset + 1]));
            }

            return result;
        }

        /// <summary>
        /// Null or empty input throws ArgumentEmptyException; any other input is handed to
        /// TryParse(byte[], out char[]).
        /// </summary>
        public static char[] Parse(byte[] value)
        {
            if (value == null || value.Length == 0)
            {
                throw new ArgumentEmptyException("value");
            }

            char[] result;

            if (!TryParse(value, out result))
            {
                throw new InvalidOperationException("Cannot parse value");
            }

            return result;
        }

        public static bool TryParse(string value, out byte[] result)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return TryParse(value.ToCharArray(), out result);
        }

        /// <summary>
        /// Parses an empty array, so it returns true with an empty byte array.
        /// </summary>
        public static bool TryParse(out byte[] result)
        {
            return TryParse(new char[0], out result);
        }

        public static bool TryParse(char[] value, out byte[] result)
        {
            result = null;

            if (value == null)
            {
                return false;
            }

            // Unlike Parse, empty input succeeds with an empty array, while "0x" alone still fails
            // below.
            if (value.Length == 0)
            {
                result = new byte[0];
                return true;
            }

            if (value.Length == 1)
            {
                return false;
            }

            var offset = (value[0] == '0' && value[1] == 'x') ? 2 : 0;
            var count = value.Length - offset; // length without '0x'

            if (count < 2 || count % 2 != 0 || !value.Skip(offset).All(x => IsHex(x)))
            {
                return false;
            }

            result = new byte[count / 2];
            for (var i = 0; i < count; i += 2)
            {
                result[i / 2] = (byte)(FromHex(value[i + offset]) << 4 | FromHex(value[i + offset + 1]));
            }

            return true;
        }

        public static bool TryParse(char[] value, int offset, int count, out byte[] result)
        {
            result = null;

            // Rejects a range that runs past the end and rejects count 1, which also makes sure
            // value[offset + 1] exists when the prefix is tested below.
            if (value == null || offset <= -1 || count <= -1 || count == 1 || offset + count > value.Length)
            {
                return false;
            }

            if (count == 0)
            {
                result = new byte[0];
                return true;
            }

            // The prefix is looked for at offset, inside the range: "zz0x0a" with offset 2 and
            // count 4 skips "0x" and parses "0a" to {10}.
            if (value[offset] == '0' && value[offset + 1] == 'x')
            {
                offset += 2;
                count -= 2;
            }

            if (count < 2 || count % 2 != 0)
            {
                return false;
            }

            result = new byte[count / 2];
            for (var i = 0; i < count; i += 2)
            {
                // Digits are checked one pair at a time; a bad pair sets result to null and ends
                // the loop, so the method returns false.
                if (!IsHex(value[i + offset]) || !IsHex(value[i + offset + 1]))
                {
                    result = null;
                    break;
                }

                result[i / 2] = (byte)(FromHex(value[i + offset]) << 4 | FromHex(value[i + offset + 1]));
            }

            return result != null;
        }

        /// <summary>
        /// Null throws rather than returning false; an empty array gives an empty char array and
        /// true.
        /// </summary>
        public static bool TryParse(byte[] value, out char[] result)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            try
            {
                int index = 0;
                result = new char[value.Length * 2];

                foreach (var octet in value)
                {
                    byte highNibble = (byte)(octet >> 4);
                    // Digits 0-9 are offset from 0x30 ('0') and 10-15 from 0x57, so 10 becomes
                    // 'a'; each byte gives two lowercase characters, so 31 gives "1f".
                    char highDigit = (char)((highNibble > 9) ? highNibble + 0x37 + 0x20 : highNibble + 0x30);
                    result[index++] = highDigit;
                    char lowDigit = (char)((octet & 0x0fu) > 9 ? (octet & 0x0fu) + 0x37 + 0x20 : (octet & 0x0fu) + 0x30);
                    result[index++] = lowDigit;
                }
            }
            catch (Exception exception)
            {
                // Any exception is passed to ExceptionHandler with Ignore importance and becomes a
                // false return.
                ExceptionHandler.Handle(exception, ErrorImportance.Ignore);
                result = null;
            }

            return result != null;
        }

        /// <summary>
        /// Wraps the char overload, so null input still throws from it.
        /// </summary>
        public static bool TryParse(byte[] value, out string result)
        {
            result = null;

            char[] internalResult;
            if (TryParse(value, out internalResult))
            {
                result = new string(internalResult);
            }

            return result != null;
        }

        public static bool IsHex(char value)
        {
            return (value >= '0' && value <= '9') || (value >= 'A' && value <= 'F') || (value >= 'a' && value <= 'f');
        }

        /// <summary>
        /// The caller must pass a hex digit, and anything else throws ArgumentException. Example:
        /// 'c' gives 2 + 10 = 12.
        /// </summary>
        public static int FromHex(char value)
        {
            if (value >= '0' && value <= '9')
            {
                return (value - '0');
            }

            if (value >= 'A' && value <= 'F')
            {
                return (value - 'A') + 10;
            }

            if (value >= 'a' && value <= 'f')
            {
                return (value - 'a') + 10;
            }

            throw new ArgumentException("digit");
        }
    }
}
