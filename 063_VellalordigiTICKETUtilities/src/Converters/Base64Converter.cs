using System;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Converters
{
    /// <summary>
    /// A base64 converter without validation.
    /// </summary>
    /// <remarks>
    /// This class implements a subset of methods provided by <see cref="System.Convert"/>
    /// with the same behavior.
    /// </remarks>
    /// <seealso cref="System.Convert"/>
    internal static class Base64Converter
    {
        /// <summary>
        /// Converts a subset of a Unicode character array, which encodes binary data as base-64 digits,
        /// to an equivalent 8-bit unsigned integer array.
        /// </summary>
        /// <param name="value">A Unicode character array.</param>
        /// <param name="offset">A position within value.</param>
        /// <param name="length">The number of characters in value to convert. Must divisible by 4.</param>
        /// <returns>An array of 8-bit unsigned integers equivalent to length base-64 digits in 
        /// value beginning at offset.</returns>
        /// <seealso cref="System.Convert.FromBase64CharArray(char[], int, int)"/>
        #region FromCharArray Overloads
        public static Byte[] FromCharArray(Char[] value, int offset, int length)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            // Offset may equal value.Length when length is zero.
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");
            if (length < 0 || offset + length > value.Length)
                throw new ArgumentOutOfRangeException("length");
            // A length that is not a multiple of 4 fails here with a FormatException, the same
            // exception type Convert raises.
            if (length % 4 != 0)
                throw new FormatException("Invalid base64 length");
            // This overload leaves the decoding to Convert, which checks the characters itself.
            return Convert.FromBase64CharArray(value, offset, length);
        }

        /// <summary>
        /// Converts a subset of a Unicode character array, which encodes binary data as base-64 digits,
        /// to an equivalent 8-bit unsigned integer array.
        /// </summary>
        /// <param name="value">A Unicode character array.</param>
        /// <param name="offset">A position within value.</param>
        /// <param name="length">The number of characters in value to convert. Must divisible by 4.</param>
        /// <returns>An array of 8-bit unsigned integers equivalent to length base-64 digits in 
        /// value beginning at offset.</returns>
        /// <seealso cref="System.Convert.FromBase64CharArray(char[], int, int)"/>
        public static Int32 FromCharArray(Char[] value, int offset, int length, Byte[] outArray, int outOffset)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");
            if (length < 0 || offset + length > value.Length)
                throw new ArgumentOutOfRangeException("length");
            if (length % 4 != 0)
                throw new FormatException("Invalid base64 length");
            if (outArray == null)
                throw new ArgumentNullException("outArray");
            // GetByteCount only looks at the trailing '=' signs. This lets the output range be
            // checked before any byte is written.
            int byteCount = Base64Converter.GetByteCount(value, offset, length);
            if (outOffset < 0 || outOffset + byteCount > outArray.Length)
                throw new ArgumentOutOfRangeException("outOffset");
            // Empty input writes nothing and returns zero.
            if (length > 0)
            {
                // Counts the bytes written to outArray. The value -1 marks that a padded final
                // group has already been written.
                int index = 0;		// Output index
                int position = offset;
                // Each pass turns four characters (24 bits) into up to three bytes.
                while (position < offset + length)
                {
                    int value2 = 0;
                    for (var i = 0; i < 4; ++i)
                    {
                        // Shifts before each character, so after four characters the first one
                        // sits in bits 18-23 and the last in bits 0-5.
                        value2 <<= 6;
                        var code = value[position];
                        switch (code)
                        {
                            case '+':
                                value2 |= 62;
                                break;
                            case '/':
                                value2 |= 63;
                                break;
                            case '0':
                            case '1':
                            case '2':
                            case '3':
                            case '4':
                            case '5':
                            case '6':
                            case '7':
                            case '8':
                            case '9':
                                // '0'..'9' are code points 48..57 and map to 52..61, hence +4.
                                value2 |= code + 4;
                                break;
                            case 'A':
                            case 'B':
                            case 'C':
                            case 'D':
                            case 'E':
                            case 'F':
                            case 'G':
                            case 'H':
                            case 'I':
                            case 'J':
                            case 'K':
                            case 'L':
                            case 'M':
                            case 'N':
                            case 'O':
                            case 'P':
                            case 'Q':
                            case 'R':
                            case 'S':
                            case 'T':
                            case 'U':
                            case 'V':
                            case 'W':
                            case 'X':
                            case 'Y':
                            case 'Z':
                                // 'A'..'Z' map to 0..25.
                                value2 |= code - 65;
                                break;
                            case 'a':
                            case 'b':
                            case 'c':
                            case 'd':
                            case 'e':
                            case 'f':
                            case 'g':
                            case 'h':
                            case 'i':
                            case 'j':
                            case 'k':
                            case 'l':
                            case 'm':
                            case 'n':
                            case 'o':
                            case 'p':
                            case 'q':
                            case 'r':
                            case 's':
                            case 't':
                            case 'u':
                            case 'v':
                            case 'w':
                            case 'x':
                            case 'y':
                            case 'z':
                                // 'a'..'z' are code points 97..122 and map to 26..51, hence -71.
                                value2 |= code - 71;
                                break;
                            case '=':
                                // The distance to the end decides the padding form. An '='
                                // anywhere except the last two positions throws.
                                switch (offset + length - position)
                                {
                                    // One '=' at the very end: three characters were read and
                                    // shifted once more, so the two data bytes lie in bits 16-23
                                    // and 8-15.
                                    case 1:
                                        outArray[outOffset + index++] = (Byte)(value2 >> 16);
                                        outArray[outOffset + index] = (Byte)(value2 >> 8);
                                        index = -1;
                                        break;
                                    // For "xx==", two characters plus one extra shift leave the
                                    // data in bits 6-17, so its high byte is value2 >> 10.
                                    case 2:
                                        outArray[outOffset + index] = (Byte)(value2 >> 10);
                                        index = -1;
                                        // Steps past the last character so that this group ends
                                        // after the current pass.
                                        ++i;
                                        ++position;
                                        break;
                                    default:
                                        throw new FormatException("Invalid base 64 padding");
                                }
                                break;
                            default:
                                // Any character outside the alphabet, whitespace included, throws.
                                throw new FormatException(String.Format("Invalid base 64 character '{0}'", code));
                        }
                        ++position;
                    }
                    // Skipped when padding has already written the final one or two bytes.
                    if (index > -1)
                    {
                        // Example: "TWFu" gives 19, 22, 5 and 46, which make 0x4D616E, written as
                        // the bytes 0x4D, 0x61 and 0x6E.
                        outArray[outOffset + index++] = (Byte)(value2 >> 16);
                        outArray[outOffset + index++] = (Byte)(value2 >> 8);
                        outArray[outOffset + index++] = (Byte)value2;
                    }
                }
            }
            // Returns the count computed up front, which matches the bytes written for well-formed
            // input.
            return byteCount;
        }

        /// <summary>
        /// Converts a subset of a Unicode character array, which encodes binary data as base-64 digits,
        /// to an equivalent 8-bit unsigned integer array.
        /// </summary>
        /// <param name="value">A Unicode character array.</param>
        /// <param name="offset">A position within value.</param>
        /// <param name="length">The number of characters in value to convert. Must divisible by 4.</param>
        /// <returns>An array of 8-bit unsigned integers equivalent to length base-64 digits in 
        /// value beginning at offset.</returns>
        /// <seealso cref="System.Convert.FromBase64CharArray(char[], int, int)"/>
        public static Int32 FromString(String value, int offset, int length, Byte[] outArray, int outOffset)
        {
            // Forwards to the ref overload. Passing by ref hands over the reference only, not a
            // copy of the string.
            return Base64Converter.FromString(ref value, offset, length, outArray, outOffset);
        }

        /// <summary>
        /// Converts a subset of a Unicode character array, which encodes binary data as base-64 digits,
        /// to an equivalent 8-bit unsigned integer array.
        /// </summary>
        /// <param name="value">A Unicode character array.</param>
        /// <param name="offset">A position within value.</param>
        /// <param name="length">The number of characters in value to convert. Must divisible by 4.</param>
        /// <returns>An array of 8-bit unsigned integers equivalent to length base-64 digits in 
        /// value beginning at offset.</returns>
        /// <seealso cref="System.Convert.FromBase64CharArray(char[], int, int)"/>
        public static Int32 FromString(ref String value, int offset, int length, Byte[] outArray, int outOffset)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");
            if (length < 0 || offset + length > value.Length)
                throw new ArgumentOutOfRangeException("length");
            if (length % 4 != 0)
                throw new FormatException("Invalid base64 length");
            if (outArray == null)
                throw new ArgumentNullException("outArray");
            // As in the char array overload, the output range is checked from the padding count
            // before decoding starts.
            int byteCount = Base64Converter.GetByteCount(ref value, offset, length);
            if (outOffset < 0 || outOffset + byteCount > outArray.Length)
                throw new ArgumentOutOfRangeException("outOffset");
            if (length > 0)
            {
                int index = 0;		// Output index
                int position = offset;
                while (position < offset + length)
                {
                    int value2 = 0;
                    for (var i = 0; i < 4; ++i)
                    {
                        value2 <<= 6;
                        // Decoding follows the char array overload exactly; only the source type
                        // differs.
                        var code = value[position];
                        switch (code)
                        {
                            case '+':
                                value2 |= 62;
                                break;
                            case '/':
                                value2 |= 63;
                                break;
                            case '0':
                            case '1':
                            case '2':
                            case '3':
                            case '4':
                            case '5':
                            case '6':
                            case '7':
                            case '8':
                            case '9':
                                value2 |= code + 4;
                                break;
                            case 'A':
                            case 'B':
                            case 'C':
                            case 'D':
                            case 'E':
                            case 'F':
                            case 'G':
                            case 'H':
                            case 'I':
                            case 'J':
                            case 'K':
                            case 'L':
                            case 'M':
                            case 'N':
                            case 'O':
                            case 'P':
                            case 'Q':
                            case 'R':
                            case 'S':
                            case 'T':
                            case 'U':
                            case 'V':
                            case 'W':
                            case 'X':
                            case 'Y':
                            case 'Z':
                                value2 |= code - 65;
                                break;
                            case 'a':
                            case 'b':
                            case 'c':
                            case 'd':
                            case 'e':
                            case 'f':
                            case 'g':
                            case 'h':
                            case 'i':
                            case 'j':
                            case 'k':
                            case 'l':
                            case 'm':
                            case 'n':
                            case 'o':
                            case 'p':
                            case 'q':
                            case 'r':
                            case 's':
                            case 't':
                            case 'u':
                            case 'v':
                            case 'w':
                            case 'x':
                            case 'y':
                            case 'z':
                                value2 |= code - 71;
                                break;
                            case '=':
                                // Same padding rules as the char array overload: one '=' in the
                                // last position, or two in the last two.
                                switch (offset + length - position)
                                {
                                    case 1:
                                        outArray[outOffset + index++] = (Byte)(value2 >> 16);
                                        outArray[outOffset + index] = (Byte)(value2 >> 8);
                                        index = -1;
                                        break;
                                    case 2:
                                        outArray[outOffset + index] = (Byte)(value2 >> 10);
                                        index = -1;
                                        ++i;
                                        ++position;
                                        break;
                                    default:
                                        throw new FormatException("Invalid base 64 padding");
                                }
                                break;
                            default:
                                throw new FormatException(String.Format("Invalid base 64 character '{0}'", code));
                        }
                        ++position;
                    }
                    if (index > -1)
                    {
                        outArray[outOffset + index++] = (Byte)(value2 >> 16);
                        outArray[outOffset + index++] = (Byte)(value2 >> 8);
                        outArray[outOffset + index++] = (Byte)value2;
                    }
                }
            }
            return byteCount;
        }
        #endregion

        /// <summary>
        /// Gets the number of bytes resulting from decoding a base64 string from a subset of a Unicode character array.
        /// </summary>
        /// <param name="value">A Unicode character array.</param>
        /// <param name="offset">A position within value.</param>
        /// <param name="length">The number of characters in value to convert. Must divisible by 4.</param>
        /// <returns>The number of bytes equivalent to length base-64 digits in value beginning at offset.</returns>
        /// <seealso cref="System.Convert.FromBase64CharArray(char[], int, int)"/>
        #region GetByteCount Overloads
        public static Int32 GetByteCount(char[] value, Int32 offset, Int32 length)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");
            if (length < 0 || offset + length > value.Length)
                throw new ArgumentOutOfRangeException("length");
            if (length % 4 != 0)
                throw new FormatException("Invalid base64 length");
            // Zero characters give zero bytes.
            var result = 0;
            if (length > 0)
            {
                var padCount = 0;
                // Two trailing '=' remove two bytes and one removes one. For example, 8 characters
                // ending in "==" give 8 * 3 / 4 - 2 = 4 bytes.
                if (length > 1 && value[offset + length - 2] == '=')
                    padCount += 2;
                else if (value[offset + length - 1] == '=')
                        ++padCount;
                result = length * 3 / 4 - padCount;
            }
            return result;
        }

        /// <summary>
        /// Gets the number of bytes resulting from decoding a base64 string from a subset of a Unicode character array.
        /// </summary>
        /// <param name="value">A Unicode character array.</param>
        /// <param name="offset">A position within value.</param>
        /// <param name="length">The number of characters in value to convert. Must divisible by 4.</param>
        /// <returns>The number of bytes equivalent to length base-64 digits in value beginning at offset.</returns>
        /// <seealso cref="System.Convert.FromBase64CharArray(char[], int, int)"/>
        public static Int32 GetByteCount(String value, Int32 offset, Int32 length)
        {
            // Forwards to the ref overload, which applies the same padding count.
            return Base64Converter.GetByteCount(ref value, offset, length);
        }

        /// <summary>
        /// Gets the number of bytes resulting from decoding a base64 string from a subset of a Unicode character array.
        /// </summary>
        /// <param name="value">A Unicode character array.</param>
        /// <param name="offset">A position within value.</param>
        /// <param name="length">The number of characters in value to convert. Must divisible by 4.</param>
        /// <returns>The number of bytes equivalent to length base-64 digits in value beginning at offset.</returns>
        /// <seealso cref="System.Convert.FromBase64CharArray(char[], int, int)"/>
        public static Int32 GetByteCount(ref String value, Int32 offset, Int32 length)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");
            if (length < 0 || offset + length > value.Length)
                throw new ArgumentOutOfRangeException("length");
            if (length % 4 != 0)
                throw new FormatException("Invalid base64 length");
            var result = 0;
            if (length > 0)
            {
                var padCount = 0;
                // Same padding count as the char array overload.
                if (length > 1 && value[offset + length - 2] == '=')
                    padCount += 2;
                else if (value[offset + length - 1] == '=')
                    ++padCount;
                result = length * 3 / 4 - padCount;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Converts a subset of an array of 8-bit unsigned integers to its equivalent subset represented
        /// encoded with base-64 digits.
        /// </summary>
        /// <param name="value">An array of 8-bit unsigned integers.</param>
        /// <param name="offset">A position within value.</param>
        /// <param name="length">The number of elements of value to convert.</param>
        /// <returns>A string encoded using base-64 characters.</returns>
        /// <seealso cref="System.Convert.ToBase64String(byte[], int, int)"/>
        #region ToCharArray Overloads
        public static Char[] ToCharArray(Byte[] value, Int32 offset, Int32 length)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");
            if (length < 0 || offset + length > value.Length)
                throw new ArgumentOutOfRangeException("length");
            // Sizes the output exactly, padding included.
            int charCount = Base64Converter.GetCharCount(length);
            Char[] chars = new Char[charCount];
            // A count from Convert that differs from the computed size raises
            // InvalidOperationException.
            if (Convert.ToBase64CharArray(value, offset, length, chars, 0) != charCount)
                throw new InvalidOperationException();
            return chars;
        }

        /// <summary>
        /// Converts a subset of an array of 8-bit unsigned integers to its equivalent subset represented
        /// encoded with base-64 digits.
        /// </summary>
        /// <param name="value">An array of 8-bit unsigned integers.</param>
        /// <param name="offset">A position within value.</param>
        /// <param name="length">The number of elements of value to convert.</param>
        /// <returns>A string encoded using base-64 characters.</returns>
        /// <seealso cref="System.Convert.ToBase64String(byte[], int, int)"/>
        public static Int32 ToCharArray(Byte[] value, Int32 offset, Int32 length, Char[] outArray, Int32 outOffset)
        {
            if (value == null)
                throw new ArgumentNullException("value");
            if (offset < 0)
                throw new ArgumentOutOfRangeException("offset");
            if (length < 0 || offset + length > value.Length)
                throw new ArgumentOutOfRangeException("length");
            if (outArray == null)
                throw new ArgumentNullException("outArray");
            int charCount = Base64Converter.GetCharCount(length);
            // Checks room for the full padded output before Convert writes anything.
            if (outOffset < 0 || outOffset + charCount > outArray.Length)
                throw new ArgumentOutOfRangeException("outOffset");
            return Convert.ToBase64CharArray(value, offset, length, outArray, outOffset);
        }
        #endregion
        
        /// <summary>
        /// Gets the number of characters needed to encode a specified number of bytes using base-64 digits.
        /// </summary>
        /// <param name="byteLength">The number of elements of value to convert.</param>
        /// <returns>A string encoded using base-64 characters.</returns>
        public static Int32 GetCharCount(Int32 byteLength)
        {
            if (byteLength < 0)
                throw new ArgumentOutOfRangeException("byteLength");
            // Rounds up to whole 4-character groups: 5 bytes give 4 * (7 / 3) = 8 characters.
            return 4 * ((byteLength + 2) / 3);
        }

        /// <summary>
        /// Gets the maximum number of bytes resulting from decoding base-64 characters.
        /// </summary>
        /// <param name="charLength">The number of characters.</param>
        /// <returns>The number of bytes corresponding to charLength characters encoded with base-64 digits.</returns>
        public static Int32 GetMaxByteCount(Int32 charLength)
        {
            // Only whole groups are accepted. Zero is allowed.
            if (charLength < 0 || charLength % 4 != 0)
                throw new ArgumentOutOfRangeException("charLength");
            // Assumes no padding: 8 characters give at most 6 bytes.
            return 3 * charLength / 4;
        }

        /// <summary>
        /// Gets the minimum number of bytes resulting from decoding base-64 characters.
        /// </summary>
        /// <param name="charLength">The number of characters.</param>
        /// <returns>The number of bytes corresponding to charLength characters encoded with base-64 digits.</returns>
        public static Int32 GetMinByteCount(Int32 charLength)
        {
            // Two '=' remove two bytes from the last group, so 8 characters give at least 4 bytes.
            return Base64Converter.GetMaxByteCount(charLength) - 2;
        }
    }
}
