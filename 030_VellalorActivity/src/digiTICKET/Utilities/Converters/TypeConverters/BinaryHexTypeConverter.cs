/*
 * Converts between byte arrays and hexadecimal text. Reading accepts digits and letters of either
 * case, two characters per byte, and an optional leading lowercase "0x". Writing emits two
 * lowercase characters per byte with no prefix, so "0xAB" reads as { 0xAB } but that array writes
 * back as "ab". The Parse overloads throw where the TryParse overloads return false. The converter
 * overrides route the CustomTypeConverter<byte[]> calls to the string overloads, which in turn
 * build on the char[] ones, and empty input maps to an empty array and back to an empty string.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters
{
    public class BinaryHexTypeConverter : CustomTypeConverter<byte[]>
    {
        /// <summary>
        /// Formats bytes as hex text, ignoring context and culture; a null array fails.
        /// </summary>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, byte[] value, out string result)
        {
            return TryParse(value, out result);
        }

        /// <summary>
        /// Parses hex text into bytes, ignoring context and culture; null text fails.
        /// </summary>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out byte[] result)
        {
            return TryParse(value, out result);
        }

        /// <summary>
        /// Maps one hex digit to 0-15 by its offset from the start of its range: 'A' (65) minus '7'
        /// (55) gives 10, and 'a' minus 87 also gives 10. Callers check IsHex first, since any
        /// other character throws.
        /// </summary>
        private static int FromHex(char value)
        {
            if ((value >= '0') && (value <= '9'))
            {
                return (value - '0');
            }

            if ((value >= 'A') && (value <= 'F'))
            {
                return value - '7';
            }

            if ((value >= 'a') && (value <= 'f'))
            {
                return value - ('a' - 10);
            }

            throw new ArgumentException(nameof(value));
        }

        /// <summary>
        /// An empty array counts as hex, since All holds over no elements; a null array throws from
        /// the LINQ call.
        /// </summary>
        public static bool IsHex(char[] value)
        {
            return value.All(IsHex);
        }

        /// <summary>
        /// Checks only the window starting at offset and running for length chars. The guards throw
        /// ArgumentOutOfRangeException for an empty window or one running past the end; for
        /// example, offset 2 and length 3 on a four-char array throws for offset.
        /// </summary>
        public static bool IsHex(char[] value, int offset, int length)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var larger = value.Length;

            if (offset >= larger)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }

            if (length > larger)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            if (length < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }

            if (offset + length > larger)
            {
                throw new ArgumentOutOfRangeException(nameof(offset));
            }

            var result = true;

            // Stops at the first non-hex character.
            for (var i = offset; i < offset + length; i++)
            {
                if (!IsHex(value[i]))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        public static bool IsHex(char value)
        {
            return ((value >= '0') && (value <= '9')) || ((value >= 'A') && (value <= 'F')) || ((value >= 'a') && (value <= 'f'));
        }

        /// <summary>
        /// Strict form: every failure throws ArgumentException instead of returning false. The
        /// two-char length guard must come before the prefix test, which reads value[1].
        /// </summary>
        public static byte[] Parse(char[] value)
        {
            if (value == null || value.Length == 0)
            {
                throw new ArgumentException("Argument is empty", nameof(value));
            }

            if (value.Length < 2)
            {
                throw new ArgumentException("Invalid length: " + value.Length, nameof(value));
            }

            // Only a lowercase "0x" counts as a prefix; "0X12" is read whole and fails on 'X'.
            var offset = value[0] == '0' && value[1] == 'x' ? 2 : 0;
            var length = value.Length - offset;

            // Each byte needs two digits, so "0x" alone (length 0) or "ABC" (length 3) is
            // rejected.
            if ((length < 2) || (length % 2 != 0))
            {
                throw new ArgumentException("Invalid length: " + value.Length, nameof(value));
            }

            if (!IsHex(value, offset, length))
            {
                throw new ArgumentException("Invalid hex value: " + new string(value), nameof(value));
            }

            var result = new byte[length / 2];

            for (var i = 0; i < length; i += 2)
            {
                // The high nibble comes from the first char of each pair and the low nibble from
                // the second: "3f" gives (3 << 4) | 15 = 63.
                result[i / 2] = (byte)((FromHex(value[i + offset]) << 4) | (FromHex(value[i + offset + 1])));
            }

            return result;
        }

        /// <summary>
        /// Throws FormatException whenever the string TryParse fails, including for null.
        /// </summary>
        public static byte[] Parse(string value)
        {
            byte[] result;

            if (!TryParse(value, out result))
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}' into a byte array", value));
            }

            return result;
        }

        /// <summary>
        /// Throws FormatException for null input; an empty array gives an empty string.
        /// </summary>
        public static string Parse(byte[] value)
        {
            string result;

            if (!TryParse(value, out result))
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}' into a {1}", value, typeof(string).Name));
            }

            return result;
        }

        /// <summary>
        /// Non-throwing counterpart of Parse(char[]), except that empty input succeeds with an
        /// empty array and a single char fails. The length and even-count checks run before IsHex,
        /// so IsHex's range exceptions cannot trigger here.
        /// </summary>
        public static bool TryParse(char[] value, out byte[] result)
        {
            result = null;

            if (value != null)
            {
                switch (value.Length)
                {
                    case 0:
                        result = new byte[0];
                        break;
                    case 1:
                        break;
                    default:
                        var offset = value[0] == '0' && value[1] == 'x' ? 2 : 0;
                        var length = value.Length - offset;

                        if ((length >= 2) && (length % 2 == 0) && IsHex(value, offset, length))
                        {
                            result = new byte[length / 2];

                            for (var i = 0; i < length; i += 2)
                            {
                                result[i / 2] = (byte)((FromHex(value[i + offset]) << 4) | (FromHex(value[i + offset + 1])));
                            }
                        }
                        break;
                }
            }

            return result != null;
        }

        /// <summary>
        /// Parses only the slice of count chars starting at offset. A zero count gives an empty
        /// array; a count of 1, a negative bound or a slice past the end fails. The prefix is
        /// dropped before the length test, so a slice of just "0x" leaves count 0 and no result,
        /// unlike a zero count.
        /// </summary>
        public static bool TryParse(char[] value, int offset, int count, out byte[] result)
        {
            result = null;

            if (value != null && offset > -1 && count > -1 && count != 1 && offset + count <= value.Length)
            {
                if (count == 0)
                {
                    result = new byte[0];
                }
                else if (value[offset] == '0' && value[offset + 1] == 'x')
                {
                    offset += 2;
                    count -= 2;
                }

                if ((count >= 2) && (count % 2 == 0))
                {
                    result = new byte[count / 2];

                    for (var i = 0; i < count; i += 2)
                    {
                        // Each pair is checked as it is decoded, and one bad pair discards the
                        // partial array; for example, "12zz" fails at its second pair.
                        if (!IsHex(value[i + offset]) || !IsHex(value[i + offset + 1]))
                        {
                            result = null;
                            break;
                        }

                        result[i / 2] = (byte)((FromHex(value[i + offset]) << 4) | (FromHex(value[i + offset + 1])));
                    }
                }
            }

            return result != null;
        }

        /// <summary>
        /// Writes two chars per byte, high nibble first, in lowercase: a nibble 0-9 adds 48 ('0')
        /// and 10-15 adds 87, so 10 becomes 'a'. 0xAB yields "ab", and an empty array yields an
        /// empty char array.
        /// </summary>
        public static bool TryParse(byte[] value, out char[] result)
        {
            result = null;

            if (value != null)
            {
                try
                {
                    var index = 0;

                    result = new char[value.Length * 2];

                    foreach (var v in value)
                    {
                        var @byte = (byte)(v >> 4);
                        var @char = (char)(@byte > 9 ? @byte + 87 : @byte + 48);
                        result[index++] = @char;

                        @byte = (byte)(v & 0xF);
                        @char = (char)(@byte > 9 ? @byte + 87 : @byte + 48);
                        result[index++] = @char;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is written to debug output and reported as a failure rather
                    // than thrown.
                    Debug.WriteLine(ex);
                    result = null;
                }
            }

            return result != null;
        }

        /// <summary>
        /// Null fails; an empty array gives string.Empty without going through the char[] step.
        /// </summary>
        public static bool TryParse(byte[] value, out string result)
        {
            if (value == null)
            {
                result = null;
            }
            else if (value.Length == 0)
            {
                result = string.Empty;
            }
            else
            {
                result = null;

                char[] chars;

                if (TryParse(value, out chars))
                {
                    result = new string(chars);
                }
            }

            return result != null;
        }

        /// <summary>
        /// Null fails and an empty string gives an empty array; everything else goes through the
        /// char[] parser.
        /// </summary>
        public static bool TryParse(string value, out byte[] result)
        {
            if (value == null)
            {
                result = null;
            }
            else if (value.Length == 0)
            {
                result = new byte[0];
            }
            else if (!TryParse(value.ToCharArray(), out result))
            {
                result = null;
            }

            return result != null;
        }
    }
}
