/*
 * Converts a dictionary of string keys and values to and from a single string of the form
 * key,value;key,value. EncodeValue escapes each key and value by putting a backslash before every
 * comma, semicolon and backslash, and writes a null as "!". TryConvertTo splits only at delimiters
 * that IsEscaped reports as unescaped and passes each piece to DecodeValue. Both helpers share one
 * StringBuilder per instance under a lock, so calls on a shared instance such as Default take
 * turns with it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    public class DictionaryTypeConverter : CustomTypeConverter<IDictionary<String, String>>
    {
        private const Char ESC = '\\';

        private const Char KEY_VALUE_DELIMITER = ',';

        private const Char NULL = '!';

        private const Char PAIR_DELIMITER = ';';

        /// <summary>
        /// Scratch buffer reused by EncodeValue and DecodeValue; each call clears it with Length =
        /// 0 and holds the lock until it has turned the buffer into a string.
        /// </summary>
        private StringBuilder _EncodeDecodeBuilder = new StringBuilder();

        private static DictionaryTypeConverter _Default = new DictionaryTypeConverter();

        private static readonly Char[] _SpecialChars = new Char[] { KEY_VALUE_DELIMITER, PAIR_DELIMITER, ESC };

        public static DictionaryTypeConverter Default { get { return _Default; } }

        private String DecodeValue(String value)
        {
            String result;

            // An exact "!" stands for null, matching what EncodeValue writes for a null.
            if (NULL.ToString() == value)
            {
                result = null;
            }
            else
            {
                lock (_EncodeDecodeBuilder)
                {
                    _EncodeDecodeBuilder.Length = 0;

                    Int32 length = value.Length;

                    Int32 i = 0;

                    // Each pass copies the text up to the next backslash, then the one character
                    // after it, and resumes two past the backslash; "a\,b" yields "a", then ",",
                    // then "b", giving "a,b".
                    for (Int32 next = -1;
                         (i < length && (next = value.IndexOf(ESC, i)) > -1);
                         i = (next + 2))
                    {
                        if (next > i)
                        {
                            _EncodeDecodeBuilder.Append(value, i, (next - i));
                        }

                        // A backslash in the last position has nothing after it and is dropped; i
                        // then passes the end and the tail copy below is skipped.
                        if (next < (length - 1))
                        {
                            _EncodeDecodeBuilder.Append(value[next + 1]);
                        }
                    }

                    if (i < length)
                    {
                        _EncodeDecodeBuilder.Append(value, i, (length - i));
                    }

                    result = _EncodeDecodeBuilder.ToString();
                }
            }

            return result;
        }

        private String EncodeValue(String value)
        {
            String result;

            if (value == null)
            {
                result = NULL.ToString();
            }
            else
            {
                lock (_EncodeDecodeBuilder)
                {
                    _EncodeDecodeBuilder.Length = 0;

                    Int32 length = value.Length;

                    Int32 i = 0;

                    // Every comma, semicolon or backslash gets a backslash in front, so "a;b"
                    // becomes "a\;b" and can no longer be taken for a pair delimiter.
                    for (Int32 next = -1;
                         (i < length && (next = value.IndexOfAny(_SpecialChars, i)) > -1);
                         i = (next + 1))
                    {
                        if (next > i)
                        {
                            _EncodeDecodeBuilder.Append(value, i, (next - i));
                        }

                        _EncodeDecodeBuilder.Append(ESC).Append(value[next]);
                    }

                    if (i < length)
                    {
                        _EncodeDecodeBuilder.Append(value, i, (length - i));
                    }

                    result = _EncodeDecodeBuilder.ToString();
                }
            }

            return result;
        }

        public override Boolean TryConvertFrom(ITypeDescriptorContext context,
                                               CultureInfo culture,
                                               IDictionary<String, String> value,
                                               out String result)
        {
            if (value != null && value.Count > 0)
            {
                StringBuilder builder = new StringBuilder();

                foreach (KeyValuePair<String, String> pair in value)
                {
                    builder.Append(EncodeValue(pair.Key)).Append(KEY_VALUE_DELIMITER).Append(EncodeValue(pair.Value)).Append(PAIR_DELIMITER);
                }

                // Removes the semicolon after the last pair, so {a:1, b:2} becomes "a,1;b,2" in
                // the dictionary's enumeration order.
                builder.Length -= 1;

                result = builder.ToString();
            }
            else
            {
                result = null;
            }

            return (result != null);
        }

        public override Boolean TryConvertTo(ITypeDescriptorContext context,
                                             CultureInfo culture,
                                             String value,
                                             out IDictionary<String, String> result)
        {
            if (!String.IsNullOrEmpty(value))
            {
                result = new Dictionary<String, String>();

                Char[] chars = value.ToCharArray();

                Int32 valueLength = chars.Length;

                Int32 keyValueIndex = (-1);

                Int32 keyValueStart = 0;

                // Stops once the last pair ends at the final character or beyond; when the last
                // value runs to the end of the string, keyValueIndex is set to valueLength.
                while (keyValueIndex < (valueLength - 1))
                {
                    keyValueIndex = Array.IndexOf(chars, KEY_VALUE_DELIMITER, (keyValueIndex + 1));

                    // A missing ',' or an escaped ',' in the last position makes the whole parse
                    // fail with a null result.
                    if (keyValueIndex == -1 || (keyValueIndex == (valueLength - 1) && IsEscaped(chars, keyValueIndex)))
                    {
                        result = null;
                        break;
                    }

                    // An escaped comma belongs to the key, so the search goes on from just past
                    // it.
                    if (IsEscaped(chars, keyValueIndex))
                    {
                        continue;
                    }

                    // The key is passed through DecodeValue, and "!" is kept as text.
                    String key = DecodeValue(new String(chars, keyValueStart, (keyValueIndex - keyValueStart))) ?? NULL.ToString();

                    keyValueStart = (keyValueIndex + 1);

                    while (keyValueIndex < valueLength)
                    {
                        // Only an unescaped semicolon ends the value; an escaped one is skipped by
                        // the continue below.
                        keyValueIndex = Array.IndexOf(chars, PAIR_DELIMITER, (keyValueIndex + 1));

                        if (keyValueIndex == -1)
                        {
                            // With no semicolon left the value takes the rest of the string, and
                            // setting the index to the length also ends the outer loop.
                            keyValueIndex = valueLength;

                            result.Add(key, DecodeValue(new String(chars, keyValueStart, (keyValueIndex - keyValueStart))));

                            break;
                        }
                        else
                        {
                            if (IsEscaped(chars, keyValueIndex))
                            {
                                continue;
                            }

                            // Dictionary.Add throws ArgumentException when the same decoded key
                            // appears twice.
                            result.Add(key, DecodeValue(new String(chars, keyValueStart, (keyValueIndex - keyValueStart))));

                            break;
                        }
                    }

                    keyValueStart = (keyValueIndex + 1);
                }
            }
            else
            {
                result = null;
            }

            return (result != null);
        }

        /// <summary>
        /// Counts the backslashes directly before index; an odd count means the character is
        /// escaped, while an even count means they escape one another, so in "a\\," the comma is a
        /// real delimiter.
        /// </summary>
        private static Boolean IsEscaped(Char[] value, Int32 index)
        {
            Int32 escaped = 0;

            for (Int32 i = (index - 1); i > (-1); i--)
            {
                if (value[i] == ESC)
                {
                    escaped++;
                }
                else
                {
                    break;
                }
            }

            return ((escaped % 2) == (1));
        }
    }
}
