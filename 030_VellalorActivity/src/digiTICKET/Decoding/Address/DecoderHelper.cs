/*
 * Static helpers for building regex alternations, for escaping text into capture-group names and
 * back, for checking characters at array positions, and for joining word arrays.
 * CreateRegexOrReplacePattern wraps each match text in a named group whose name encodes its
 * replacement. After a match, UnescapeCaptureGroupName turns the group's name back into that
 * replacement. The Is...Safe checks return false past the end of the array instead of throwing.
 * Most of them throw on a negative index, but IsSpaceOrNotExistSafe treats a negative index as a
 * missing character.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Vellalor.Activity.digiTICKET.Decoding.Address
{
    internal static class DecoderHelper
    {
        /// <summary>
        /// An escaped character is written as this prefix followed by its code in exactly this many
        /// digits.
        /// </summary>
        private const int CAPTURE_GROUP_NAME_ESCAPE_DIGITS = 3;
        private const string CAPTURE_GROUP_NAME_ESCAPE_PREFIX = "CHR";

        public static string CreateRegexOrPattern(IEnumerable<char> values)
        {
            return CreateRegexOrPattern(true, values.Select(x => x.ToString()));
        }

        public static string CreateRegexOrPattern(params string[] values)
        {
            return values == null ? string.Empty : CreateRegexOrPattern(true, (IEnumerable<string>)values);
        }

        public static string CreateRegexOrPattern(bool escapeValues, params string[] values)
        {
            return values == null ? string.Empty : CreateRegexOrPattern(escapeValues, (IEnumerable<string>)values);
        }

        public static string CreateRegexOrPattern(IEnumerable<string> values)
        {
            return CreateRegexOrPattern(true, values);
        }

        public static string CreateRegexOrPattern(bool escapeValues, IEnumerable<string> values)
        {
            // The params overloads return an empty string for a null array, but this overload
            // needs a non-null sequence. The values "ST" and "ST." give "ST|ST\.".
            return string.Join("|", values.Select(x => escapeValues ? Regex.Escape(x) : x).ToArray());
        }

        public static string CreateRegexOrReplacePattern(IEnumerable<KeyValuePair<string, string>> values)
        {
            return CreateRegexOrReplacePattern(true, values);
        }

        public static string CreateRegexOrReplacePattern(bool escapeValues, IEnumerable<KeyValuePair<string, string>> values)
        {
            // Each pair becomes a named group. ("AVENUE", "AVE") gives "(?<AVE>AVENUE)", and
            // ("N.", "N") gives "(?<N>N\.)".
            return string.Join("|", values.Select(x => string.Format(CultureInfo.InvariantCulture, @"(?<{1}>{0})", escapeValues ? Regex.Escape(x.Key) : x.Key, EscapeCaptureGroupName(x.Value))).ToArray());
        }

        private static string EscapeCaptureGroupChar(char value)
        {
            // The code is the character cast to byte and padded to three digits, so '.' (46)
            // becomes "CHR046".
            return string.Format(CultureInfo.InvariantCulture, "{0}{1:000}", CAPTURE_GROUP_NAME_ESCAPE_PREFIX, (byte)value);
        }

        /// <summary>
        /// The first character is kept only if it is a letter, while later characters may also be
        /// digits. So "1ST" becomes "CHR049ST" and "ST." becomes "STCHR046". A null or empty value
        /// throws.
        /// </summary>
        public static string EscapeCaptureGroupName(string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new ArgumentOutOfRangeException("value");
            var result = new StringBuilder();
            var currentChar = value[0];
            if (char.IsLetter(currentChar))
                result.Append(currentChar);
            else
                result.Append(EscapeCaptureGroupChar(currentChar));
            for (var i = 1; i < value.Length; i++)
            {
                currentChar = value[i];
                if (char.IsLetterOrDigit(currentChar))
                    result.Append(currentChar);
                else
                    result.Append(EscapeCaptureGroupChar(currentChar));
            }
            return result.ToString();
        }

        public static bool IsCharSafe(char[] values, int index, char value)
        {
            if (index < 0)
                throw new InvalidOperationException();
            // The comparison ignores case by upper-casing both characters.
            return index < values.Length && char.ToUpper(values[index]) == char.ToUpper(value);
        }

        public static bool IsDigitSafe(char[] values, int index)
        {
            if (index < 0)
                throw new InvalidOperationException();
            return index < values.Length && char.IsDigit(values[index]);
        }

        public static bool IsLetterSafe(char[] values, int index)
        {
            if (index < 0)
                throw new InvalidOperationException();
            return index < values.Length && char.IsLetter(values[index]);
        }

        public static bool IsSpaceOrNotExistSafe(char[] values, int index)
        {
            // A negative index or one past the end counts as "not existing" and returns true.
            return index < 0 || index >= values.Length || values[index] == ' ';
        }

        public static bool IsSpaceSafe(char[] values, int index)
        {
            if (index < 0)
                throw new InvalidOperationException();
            return index < values.Length && values[index] == ' ';
        }

        internal static string MergeReversedValues(IEnumerable<string> reversedValues, int startIndex, int length)
        {
            // Takes the slice in reversed order, drops empty entries, and reverses back for
            // output. For ["ST", "MAIN", "12"] with startIndex 0 and length 2, the result is "MAIN
            // ST".
            return null == reversedValues ? null : string.Join(" ", reversedValues.Skip(startIndex).Take(length).Where(x => !string.IsNullOrEmpty(x)).Reverse().ToArray());
        }

        internal static string MergeReversedValues(IEnumerable<string> reversedValues)
        {
            return null == reversedValues ? null : string.Join(" ", reversedValues.Where(x => !string.IsNullOrEmpty(x)).Reverse().ToArray());
        }

        internal static string MergeValues(IEnumerable<string> values, int startIndex, int length)
        {
            // A null sequence gives null, and empty entries are dropped so no double spaces
            // appear.
            return null == values ? null : string.Join(" ", values.Skip(startIndex).Take(length).Where(x => !string.IsNullOrEmpty(x)).ToArray());
        }

        internal static string MergeValues(IEnumerable<string> values)
        {
            return null == values ? null : string.Join(" ", values.Where(x => !string.IsNullOrEmpty(x)).ToArray());
        }

        /// <summary>
        /// Out of range in either direction gives false and '\0'.
        /// </summary>
        public static bool TryGetChar(char[] values, int index, out char result)
        {
            if (index > -1 && index < values.Length)
            {
                result = values[index];
                return true;
            }
            result = default(char);
            return false;
        }

        private static char UnescapeCaptureGroupChar(string value)
        {
            // Parses the digits after the prefix as a byte, so a code above 255 makes byte.Parse
            // throw OverflowException.
            return (char)byte.Parse(value.Substring(CAPTURE_GROUP_NAME_ESCAPE_PREFIX.Length));
        }

        /// <summary>
        /// At each position it checks that a full escape fits, that the prefix matches and that the
        /// next three characters are digits. If so, it decodes them to one character and skips past
        /// them. Otherwise it copies one character. So "STCHR046" becomes "ST.".
        /// </summary>
        public static string UnescapeCaptureGroupName(string value)
        {
            var result = new StringBuilder();
            var prefixLength = CAPTURE_GROUP_NAME_ESCAPE_PREFIX.Length;
            var i = 0;
            while (i < value.Length)
            {
                var match = true;
                // This checks that the index of the last digit, i + 5, is still inside the string.
                if (i + prefixLength + CAPTURE_GROUP_NAME_ESCAPE_DIGITS - 1 < value.Length)
                {
                    for (var j = 0; j < prefixLength; j++)
                    {
                        if (value[i + j] != CAPTURE_GROUP_NAME_ESCAPE_PREFIX[j])
                        {
                            match = false;
                            break;
                        }
                    }
                }
                else
                {
                    match = false;
                }
                if (match)
                {
                    for (var digit = 0; digit < CAPTURE_GROUP_NAME_ESCAPE_DIGITS; digit++)
                    {
                        if (!char.IsDigit(value[i + prefixLength + digit]))
                        {
                            match = false;
                            break;
                        }
                    }
                }
                if (match)
                {
                    result.Append(UnescapeCaptureGroupChar(value.Substring(i, prefixLength + CAPTURE_GROUP_NAME_ESCAPE_DIGITS)));
                    // The skip is one short because i++ below advances past the last digit.
                    i += prefixLength + CAPTURE_GROUP_NAME_ESCAPE_DIGITS - 1;
                }
                else
                {
                    result.Append(value[i]);
                }
                i++;
            }
            return result.ToString();
        }
    }
}
