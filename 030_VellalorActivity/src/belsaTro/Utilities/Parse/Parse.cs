/*
 * Converts text into numbers, booleans, dates, time spans, GUIDs, versions and enums through a
 * family of TryParse overloads that return success as a bool and hand the value back through an
 * out parameter. Scalar overloads wrap the framework parsers, and nullable overloads build on them
 * by treating a null or empty string as a successful parse to null. List overloads cut the text at
 * a separator, which defaults to the current culture's list separator, and run the matching scalar
 * overload on each piece, writing into an array that is already the out result. TryParse<T>
 * chooses a scalar parser at run time from the type argument, and the generic list overloads call
 * it once per piece. The class keeps no state, so calls need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Vellalor.Activity.belsaTro.Utilities.Parse
{
    /// <summary>
    /// Static and stateless. Malformed text makes a method return false rather than throw; the
    /// exceptions come from TryParse&lt;T&gt; (NotSupportedException or InvalidOperationException)
    /// and from TryParseEnum when T is not an enum.
    /// </summary>
    public static class Parse
    {
        /// <summary>
        /// Uses the current culture and the framework's default integer style, which allows
        /// surrounding whitespace and a sign. Anything outside 0 to 255 fails, so "256" and "-1"
        /// both return false with result 0. A null string also returns false.
        /// </summary>
        public static bool TryParse(string value, out byte result)
        {
            return byte.TryParse(value, out result);
        }

        /// <summary>
        /// The caller chooses the style and culture. For example, NumberStyles.HexNumber with "FF"
        /// gives 255. On failure result is 0.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out byte result)
        {
            return byte.TryParse(value, style, provider, out result);
        }

        /// <summary>
        /// Nullable wrapper: a null or empty string counts as success with a null result, so an
        /// absent value is not an error. Non-empty text must parse. "12" gives true and 12, while
        /// "x" or "300" gives false and leaves result null rather than 0.
        /// </summary>
        public static bool TryParse(string value, out byte? result)
        {
            // Starts as success; only a non-empty string that fails to parse sets it to false.
            bool success = true;
            // The compiler requires an out parameter to be assigned on every path. Null is the
            // answer for both the empty case and the failed case.
            result = null;

            // Whitespace-only text is not empty, so it reaches the parser, which finds no digits
            // and makes the call return false.
            if (!string.IsNullOrEmpty(value))
            {
                byte valueParsed;
                // Resolves to the non-nullable byte overload because valueParsed is a byte, so
                // this does not recurse.
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Same null-or-empty rule as the overload above, but non-empty text is parsed with the
        /// caller's style and provider.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out byte? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                byte valueParsed;
                if (TryParse(value, style, provider, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Accepts -32768 to 32767. "40000" fails with result 0.
        /// </summary>
        public static bool TryParse(string value, out short result)
        {
            return short.TryParse(value, out result);
        }

        /// <summary>
        /// For example, NumberStyles.AllowThousands with an invariant provider turns "1,000" into
        /// 1000, which the default style would reject.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out short result)
        {
            return short.TryParse(value, style, provider, out result);
        }

        /// <summary>
        /// A leading minus is accepted here: "-5" yields true and -5, "" yields true and null, and
        /// "40000" yields false and null.
        /// </summary>
        public static bool TryParse(string value, out short? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                short valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Null or empty still means true and null; otherwise the style and provider decide whether
        /// the text is accepted.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out short? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                short valueParsed;
                if (TryParse(value, style, provider, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Unsigned 16-bit range, 0 to 65535, so "-1" and "65536" both fail with result 0.
        /// </summary>
        public static bool TryParse(string value, out ushort result)
        {
            return ushort.TryParse(value, out result);
        }

        /// <summary>
        /// Styled form of the ushort parse. A negative sign is still out of range even when the
        /// style allows it.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out ushort result)
        {
            return ushort.TryParse(value, style, provider, out result);
        }

        /// <summary>
        /// Returns true and null for null or empty text; "70000" returns false and null.
        /// </summary>
        public static bool TryParse(string value, out ushort? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                ushort valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Combines the null-or-empty rule with a caller-chosen style and provider for ushort.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out ushort? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                ushort valueParsed;
                if (TryParse(value, style, provider, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Accepts -2147483648 to 2147483647 in the current culture.
        /// </summary>
        public static bool TryParse(string value, out int result)
        {
            return int.TryParse(value, out result);
        }

        /// <summary>
        /// Styled int parse. With NumberStyles.HexNumber, "7FFFFFFF" gives int.MaxValue.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out int result)
        {
            return int.TryParse(value, style, provider, out result);
        }

        /// <summary>
        /// Returns true and null for null or empty; "3000000000" exceeds int and returns false and
        /// null.
        /// </summary>
        public static bool TryParse(string value, out int? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                int valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Styled nullable int parse with the same null-or-empty rule.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out int? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                int valueParsed;
                if (TryParse(value, style, provider, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }


        /// <summary>
        /// Accepts 0 to 4294967295, so "3000000000" works here although it overflows int.
        /// </summary>
        public static bool TryParse(string value, out uint result)
        {
            return uint.TryParse(value, out result);
        }

        /// <summary>
        /// Styled uint parse; on failure result is 0.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out uint result)
        {
            return uint.TryParse(value, style, provider, out result);
        }

        /// <summary>
        /// Returns true and null for null or empty text, and false and null for "-1".
        /// </summary>
        public static bool TryParse(string value, out uint? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                uint valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Styled nullable uint parse with the same null-or-empty rule.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out uint? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                uint valueParsed;
                if (TryParse(value, style, provider, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Signed 64-bit range. "9223372036854775808" is one past long.MaxValue and fails.
        /// </summary>
        public static bool TryParse(string value, out long result)
        {
            return long.TryParse(value, out result);
        }

        /// <summary>
        /// Styled long parse; on failure result is 0.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out long result)
        {
            return long.TryParse(value, style, provider, out result);
        }

        /// <summary>
        /// Null or empty returns true and null; an out-of-range or non-numeric string returns false
        /// and null.
        /// </summary>
        public static bool TryParse(string value, out long? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                long valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Styled nullable long parse with the same null-or-empty rule.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out long? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                long valueParsed;
                if (TryParse(value, style, provider, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Unsigned 64-bit range, 0 to 18446744073709551615.
        /// </summary>
        public static bool TryParse(string value, out ulong result)
        {
            return ulong.TryParse(value, out result);
        }

        /// <summary>
        /// Styled ulong parse; on failure result is 0.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out ulong result)
        {
            return ulong.TryParse(value, style, provider, out result);
        }

        /// <summary>
        /// Null or empty returns true and null; "-1" returns false and null.
        /// </summary>
        public static bool TryParse(string value, out ulong? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                ulong valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Styled nullable ulong parse with the same null-or-empty rule.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out ulong? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                ulong valueParsed;
                if (TryParse(value, style, provider, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// No style or provider overload exists for float, double or decimal, so these always use
        /// the current culture with the framework defaults. Those defaults allow a decimal point,
        /// an exponent and thousands separators, so "1e3" gives 1000.
        /// </summary>
        public static bool TryParse(string value, out float result)
        {
            return float.TryParse(value, out result);
        }

        /// <summary>
        /// Null or empty returns true and null; "abc" returns false and null.
        /// </summary>
        public static bool TryParse(string value, out float? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                float valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Same current-culture defaults as the float parse, with double's wider range and
        /// precision.
        /// </summary>
        public static bool TryParse(string value, out double result)
        {
            return double.TryParse(value, out result);
        }

        /// <summary>
        /// Null or empty returns true and null; otherwise the double parse decides.
        /// </summary>
        public static bool TryParse(string value, out double? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                double valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// The framework's default decimal style does not allow an exponent, so "1e3" fails here
        /// although the float and double overloads accept it.
        /// </summary>
        public static bool TryParse(string value, out decimal result)
        {
            return decimal.TryParse(value, out result);
        }

        /// <summary>
        /// Null or empty returns true and null; "1e3" returns false and null.
        /// </summary>
        public static bool TryParse(string value, out decimal? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                decimal valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Accepts only the words True and False, ignoring case. "1" and "yes" both fail with
        /// result false.
        /// </summary>
        public static bool TryParse(string value, out bool result)
        {
            return bool.TryParse(value, out result);
        }

        /// <summary>
        /// Three outcomes: null or empty gives true and null, "true" gives true and true, and "1"
        /// gives false and null.
        /// </summary>
        public static bool TryParse(string value, out bool? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                bool valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Interprets the text with the current culture and no extra styles.
        /// </summary>
        public static bool TryParse(string value, out DateTime result)
        {
            return DateTime.TryParse(value, out result);
        }

        /// <summary>
        /// The caller supplies both the culture and the DateTimeStyles, for example to treat the
        /// text as universal time.
        /// </summary>
        public static bool TryParse(string value, IFormatProvider provider, DateTimeStyles styles, out DateTime result)
        {
            return DateTime.TryParse(value, provider, styles, out result);
        }

        /// <summary>
        /// A null provider makes DateTime.TryParse use the current culture, so only the styles
        /// differ from the plain overload.
        /// </summary>
        public static bool TryParse(string value, DateTimeStyles style, out DateTime result)
        {
            return DateTime.TryParse(value, null, style, out result);
        }

        /// <summary>
        /// The nullable result goes through the styles-only overload above, so the current culture
        /// applies. Null or empty text gives true and null.
        /// </summary>
        public static bool TryParse(string value, DateTimeStyles style, out DateTime? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                DateTime valueParsed;
                if (TryParse(value, style, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Null or empty gives true and null; unparseable text gives false and null.
        /// </summary>
        public static bool TryParse(string value, out DateTime? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                DateTime valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Accepts the framework's recognised GUID layouts, such as 32 hex digits with or without
        /// hyphens or braces. On failure result is Guid.Empty.
        /// </summary>
        public static bool TryParse(string value, out Guid result)
        {
            return Guid.TryParse(value, out result);
        }

        /// <summary>
        /// Null or empty returns true and null; a wrongly shaped GUID returns false and null.
        /// </summary>
        public static bool TryParse(string value, out Guid? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                Guid valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Uses the current culture. "1:30" reads as one hour thirty minutes, and a bare "2" reads
        /// as two days.
        /// </summary>
        public static bool TryParse(string value, out TimeSpan result)
        {
            return TimeSpan.TryParse(value, out result);
        }

        /// <summary>
        /// Null or empty returns true and null; otherwise the TimeSpan parse decides.
        /// </summary>
        public static bool TryParse(string value, out TimeSpan? result)
        {
            bool success = true;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                TimeSpan valueParsed;
                if (TryParse(value, out valueParsed))
                {
                    result = valueParsed;
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Accepts ordinary version text and also a five-part form that is folded into a four-part
        /// Version.
        /// </summary>
        public static bool TryParse(string value, out Version result)
        {
            // Unlike the nullable overloads, null or empty text returns false here, with result
            // null.
            bool success = false;
            result = null;

            if (!string.IsNullOrEmpty(value))
            {
                // The dot count decides the route. For example, "1.2.3.4.5" splits into five
                // parts.
                var temp = value.Split('.');
                // Six or more parts match no case, so success stays false and result stays null.
                switch (temp.Length)
                {
                    // One to four parts go to Version.TryParse, which needs at least a major and a
                    // minor part. A lone "7" therefore still fails, and result is null on failure.
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        success = Version.TryParse(value, out result);
                        break;

                    // Five parts become Version(major, minor, build, revision). The fourth part
                    // becomes the high 16 bits of the revision and the fifth part the low 16 bits.
                    case 5:
                        int v1, v2, v3;
                        ushort v4, v5;
                        // The fourth part is read as ushort but must not exceed short.MaxValue
                        // (32767), so the shift below cannot set the int sign bit. The first three
                        // parts must be non-negative because the Version constructor rejects
                        // negative components. The fifth part may use the full range 0 to 65535.
                        if (int.TryParse(temp[0], out v1) &&
                            int.TryParse(temp[1], out v2) &&
                            int.TryParse(temp[2], out v3) &&
                            ushort.TryParse(temp[3], out v4) &&
                            v4 <= short.MaxValue &&
                            ushort.TryParse(temp[4], out v5) &&
                            v1 >= 0 && v2 >= 0 && v3 >= 0)
                        {
                            // Example: "1.2.3.4.5" gives 4 << 16 | 5 = 262144 + 5 = 262149, so
                            // Version(1, 2, 3, 262149). The largest case, 32767 and 65535, gives
                            // 2147418112 | 65535 = 2147483647, which is int.MaxValue.
                            result = new Version(v1, v2, v3, (v4 << 16 | v5));
                            success = true;
                        }
                        break;
                }
            }

            return success;
        }

        /// <summary>
        /// Chooses a parser at run time from T. Plain and nullable forms of the same type share one
        /// branch, because a nullable T is first reduced to its underlying type.
        /// </summary>
        public static bool TryParse<T>(string value, out T result)
        {
            bool success = false;
            var type = typeof(T);
            result = default(T);

            // When ExtensionMethods.IsNullable reports T as nullable and the text is null or
            // empty, the call succeeds with default(T), which is null for a Nullable type.
            if (ExtensionMethods.IsNullable(type) && string.IsNullOrEmpty(value))
            {
                result = default(T);
                success = true;
            }
            else
            {
                // Any other nullable T is reduced to the type from
                // ExtensionMethods.GetNullableBaseType, so the type checks below compare against
                // plain types. If that lookup yields null, the call throws
                // InvalidOperationException.
                if (ExtensionMethods.IsNullable(type))
                {
                    type = ExtensionMethods.GetNullableBaseType(type);
                    if (type == null)
                    {
                        throw new InvalidOperationException();
                    }
                }

                // A string target receives the text unchanged.
                if (type == typeof(string))
                {
                    result = (T)(object)value;
                    success = true;
                }
                else if (type == typeof(byte))
                {
                    byte valueParsed;
                    // Each branch leaves result at default(T) and success false when the scalar
                    // parse fails.
                    if (TryParse(value, out valueParsed))
                    {
                        // (T)(object) boxes the parsed value and unboxes it as T. Unboxing a boxed
                        // byte into Nullable<byte> is allowed, so one branch serves both byte and
                        // byte?.
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(short))
                {
                    short valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(int))
                {
                    int valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(long))
                {
                    long valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(ushort))
                {
                    ushort valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(uint))
                {
                    uint valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(ulong))
                {
                    ulong valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(DateTime))
                {
                    // DateTime uses the current culture with no styles. Callers who need a format,
                    // provider or styles must use the DateTime overloads directly.
                    DateTime valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(bool))
                {
                    // Goes through the bool overload, so only True or False in any case succeeds.
                    bool valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(float))
                {
                    // Float, double and decimal keep their differing defaults here too. For
                    // example, "1e3" succeeds for double and fails for decimal.
                    float valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(double))
                {
                    double valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(decimal))
                {
                    decimal valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else if (type == typeof(Guid))
                {
                    // A Guid target, or Guid?, uses the Guid overload above.
                    Guid valueParsed;
                    if (TryParse(value, out valueParsed))
                    {
                        result = (T)(object)valueParsed;
                        success = true;
                    }
                }
                else
                {
                    // Any other type, such as TimeSpan, Version, sbyte or an enum, throws instead
                    // of returning false. The only way to avoid that is a nullable T with null or
                    // empty text, which returns before the type checks.
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "TryParse not supported for data type '{0}'", type.Name));
                }
            }

            return success;
        }

        /// <summary>
        /// Uses the current culture's list separator, for example "," in en-US, so "1,2,3" becomes
        /// three bytes there. Cultures such as de-DE use ";" instead.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<byte> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Nullable list using the current list separator. Empty pieces may come back as null
        /// elements without failing the call.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<byte?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of short values; a bad piece makes the whole call return false.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<short> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable short values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<short?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of ushort values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<ushort> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable ushort values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<ushort?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of int values. For example, "1,2,3" in en-US gives 1, 2 and 3 with
        /// true.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<int> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable int values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<int?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of uint values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<uint> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable uint values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<uint?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of long values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<long> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable long values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<long?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of ulong values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<ulong> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable ulong values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<ulong?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// The text is cut at the list separator before each piece reaches the float parser. Where
        /// the list separator is ",", a comma cannot also serve inside a number.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<float> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable float values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<float?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of double values, with the same separator caution as for float.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<double> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable double values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<double?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of decimal values; an exponent in any piece fails the call.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<decimal> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable decimal values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<decimal?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of bool values; every piece must be True or False.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<bool> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable bool values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<bool?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of DateTime values, each parsed with the current culture and no
        /// styles.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<DateTime> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// The provider and styles apply to each piece, but the separator still comes from the
        /// current culture, not from the provider.
        /// </summary>
        public static bool TryParse(string value, IFormatProvider provider, DateTimeStyles styles, out IEnumerable<DateTime> result)
        {
            return TryParse(value, provider, styles, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Each piece goes through the styles-only DateTime overload with the current culture.
        /// </summary>
        public static bool TryParse(string value, DateTimeStyles style, out IEnumerable<DateTime> result)
        {
            return TryParse(value, style, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Nullable DateTime list with styles; a null or empty piece becomes a null element.
        /// </summary>
        public static bool TryParse(string value, DateTimeStyles style, out IEnumerable<DateTime?> result)
        {
            return TryParse(value, style, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Nullable DateTime list with no styles.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<DateTime?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of Guid values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<Guid> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable Guid values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<Guid?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of TimeSpan values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<TimeSpan> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Current-culture list of nullable TimeSpan values.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<TimeSpan?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Each piece goes through the Version overload, which rejects empty text. An empty input
        /// therefore yields one null element and false.
        /// </summary>
        public static bool TryParse(string value, out IEnumerable<Version> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Calls the generic separator overload, whose per-piece parse is TryParse&lt;T&gt;, so an
        /// unsupported T throws rather than returning false.
        /// </summary>
        public static bool TryParse<T>(string value, out IEnumerable<T> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Pattern shared by every separator overload below: split, allocate, publish, then parse
        /// each piece into its slot.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<byte> result)
        {
            // Null or empty text is not split but wrapped in a one-element array holding that same
            // text, so the result always has at least one element. With byte elements the lone
            // piece fails, and the call returns false with a single 0.
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            // One slot per piece, initially filled with default values.
            byte[] array = new byte[temp.Length];
            // result must point at the array before the lambda runs, because C# forbids using an
            // out parameter inside a lambda. The lambda writes through the captured local, and the
            // caller receives the same array, including slots whose piece failed, which hold 0.
            result = array;

            // ExtensionMethods.All receives each piece x with its index i, and this method returns
            // what All reports. out array[i] writes the parsed value straight into the slot.
            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Empty input gives true and a single null element, because the nullable overload treats
        /// the lone empty piece as a success.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<byte?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            byte?[] array = new byte?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Same split-and-fill pattern for short values; "-1;2" with ";" as separator gives -1 and
        /// 2.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<short> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            short[] array = new short[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable short pieces; empty pieces succeed as null.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<short?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            short?[] array = new short?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// ushort pieces; a "-1" piece fails the call.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<ushort> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            ushort[] array = new ushort[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable ushort pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<ushort?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            ushort?[] array = new ushort?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// int pieces. "4,5" with "," gives 4 and 5 with true; "4,x" returns false, with the slot
        /// for "x" left at 0.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<int> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            int[] array = new int[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable int pieces; empty input gives one null element with true.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<int?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            int?[] array = new int?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// uint pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<uint> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            uint[] array = new uint[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable uint pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<uint?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            uint?[] array = new uint?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// long pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<long> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            long[] array = new long[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable long pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<long?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            long?[] array = new long?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// ulong pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<ulong> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            ulong[] array = new ulong[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable ulong pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<ulong?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            ulong?[] array = new ulong?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// float pieces, each parsed with the current culture's float defaults.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<float> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            float[] array = new float[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable float pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<float?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            float?[] array = new float?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// double pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<double> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            double[] array = new double[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable double pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<double?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            double?[] array = new double?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// decimal pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<decimal> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            decimal[] array = new decimal[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable decimal pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<decimal?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            decimal?[] array = new decimal?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// bool pieces; a failed piece leaves false in its slot, which is indistinguishable from a
        /// parsed False except through the return value.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<bool> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            bool[] array = new bool[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable bool pieces; a failed piece leaves null, which also appears for an empty piece
        /// that succeeded.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<bool?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            bool?[] array = new bool?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// DateTime pieces parsed with the current culture and no styles; failed slots hold
        /// DateTime.MinValue.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<DateTime> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            DateTime[] array = new DateTime[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Each piece is parsed with the given provider and styles.
        /// </summary>
        public static bool TryParse(string value, IFormatProvider provider, DateTimeStyles styles, string seperator, out IEnumerable<DateTime> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            DateTime[] array = new DateTime[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, provider, styles, out array[i]));
        }

        /// <summary>
        /// Each piece uses the styles-only overload, which passes a null provider and so uses the
        /// current culture.
        /// </summary>
        public static bool TryParse(string value, DateTimeStyles style, string seperator, out IEnumerable<DateTime> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            DateTime[] array = new DateTime[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, style, out array[i]));
        }

        /// <summary>
        /// Nullable DateTime pieces with styles; empty input yields one null element with true.
        /// </summary>
        public static bool TryParse(string value, DateTimeStyles style, string seperator, out IEnumerable<DateTime?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            DateTime?[] array = new DateTime?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, style, out array[i]));
        }

        /// <summary>
        /// Nullable DateTime pieces without styles.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<DateTime?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            DateTime?[] array = new DateTime?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Guid pieces; failed slots hold Guid.Empty.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<Guid> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            Guid[] array = new Guid[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable Guid pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<Guid?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            Guid?[] array = new Guid?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// TimeSpan pieces. A list separator that also appears inside a time span's own text would
        /// split it apart.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<TimeSpan> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            TimeSpan[] array = new TimeSpan[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Nullable TimeSpan pieces.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<TimeSpan?> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            TimeSpan?[] array = new TimeSpan?[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// Version pieces. Each piece may also use the five-part form, and failed slots are null.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<Version> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            Version[] array = new Version[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse(x, out array[i]));
        }

        /// <summary>
        /// The explicit &lt;T&gt; on the per-piece call selects the generic parser. For a nullable
        /// T an empty input gives one default element with true; for an unsupported non-nullable T
        /// the first piece throws.
        /// </summary>
        public static bool TryParse<T>(string value, string seperator, out IEnumerable<T> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            T[] array = new T[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParse<T>(x, out array[i]));
        }

        /// <summary>
        /// Case-sensitive form that calls the overload below with ignoreCase false.
        /// </summary>
        public static bool TryParseEnum<T>(string value, out T result)
            where T : struct, IConvertible
        {
            return TryParseEnum(value, false, out result);
        }

        /// <summary>
        /// Enum.TryParse accepts a member name or any integer text, including values with no named
        /// member, such as "42" for an int-based enum. The constraint also admits structs such as
        /// int, for which Enum.TryParse throws ArgumentException, so T must be an enum.
        /// </summary>
        public static bool TryParseEnum<T>(string value, bool ignoreCase, out T result)
            where T : struct, IConvertible
        {
            return Enum.TryParse(value, ignoreCase, out result);
        }

        /// <summary>
        /// Case-sensitive list using the current culture's list separator.
        /// </summary>
        public static bool TryParseEnum<T>(string value, out IEnumerable<T> result)
            where T : struct, IConvertible
        {
            return TryParseEnum(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// List using the current culture's list separator, with the caller's choice of case
        /// sensitivity.
        /// </summary>
        public static bool TryParseEnum<T>(string value, bool ignoreCase, out IEnumerable<T> result)
            where T : struct, IConvertible
        {
            return TryParseEnum(value, ignoreCase, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// Each piece is matched case-sensitively. An empty input leaves one empty piece, which
        /// Enum.TryParse rejects, so the call returns false with one default element.
        /// </summary>
        public static bool TryParseEnum<T>(string value, string seperator, out IEnumerable<T> result)
            where T : struct, IConvertible
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            T[] array = new T[temp.Length];
            result = array;

            // Goes through the case-sensitive single-value overload, so "red" fails where the
            // member is Red.
            return ExtensionMethods.All(temp, (x, i) => TryParseEnum(x, out array[i]));
        }

        /// <summary>
        /// Same split-and-fill pattern as above, but passes ignoreCase to every piece.
        /// </summary>
        public static bool TryParseEnum<T>(string value, bool ignoreCase, string seperator, out IEnumerable<T> result)
            where T : struct, IConvertible
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            T[] array = new T[temp.Length];
            result = array;

            return ExtensionMethods.All(temp, (x, i) => TryParseEnum(x, ignoreCase, out array[i]));
        }

        /// <summary>
        /// The text must match the single format exactly, including its literals and separators.
        /// For example, format "HH:mm" reads "09:30" as that time of day.
        /// </summary>
        public static bool TryParseExact(string value, string format, IFormatProvider provider, DateTimeStyles style, out DateTime result)
        {
            return DateTime.TryParseExact(value, format, provider, style, out result);
        }

        /// <summary>
        /// Every piece must match the same format; the separator comes from the current culture,
        /// not from the provider.
        /// </summary>
        public static bool TryParseExact(string value, string format, IFormatProvider provider, DateTimeStyles style, out IEnumerable<DateTime> result)
        {
            return TryParseExact(value, format, provider, style, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }

        /// <summary>
        /// A format that itself contains the separator character cannot work, because each piece is
        /// cut at the separator before matching.
        /// </summary>
        public static bool TryParseExact(string value, string format, IFormatProvider provider, DateTimeStyles style, string seperator, out IEnumerable<DateTime> result)
        {
            var temp = !string.IsNullOrEmpty(value) ? ExtensionMethods.Split(value, new[] { seperator }) : new[] { value };
            DateTime[] array = new DateTime[temp.Length];
            result = array;

            // Failed slots hold DateTime.MinValue, and the return value reports whether every
            // piece matched according to ExtensionMethods.All.
            return ExtensionMethods.All(temp, (x, i) => TryParseExact(x, format, provider, style, out array[i]));
        }
    }
}
