/*
 * Converts strings into numbers, bool, DateTime, Guid, TimeSpan, Version and enum values, and into
 * separator-delimited lists of them, returning success as a bool and the value through an out
 * parameter. The plain overloads forward to the framework's own TryParse. The nullable overloads
 * wrap them so that null or empty text succeeds with a null result. The list overloads split the
 * text and run the single-value overload for each piece into a pre-sized array; those without a
 * separator argument use the current culture's list separator. TryParse<T> picks a typed overload
 * from the runtime type of T.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;

namespace Vellalor.digiTICKET.Utilities.Parsing
{
    /// <summary>
    /// Overloads are chosen by the type of the out argument, so declaring `int? n` rather than `int
    /// n` before the call decides whether empty text counts as success. The out value is assigned
    /// on every path, as the language requires of out parameters, even when false is returned.
    /// </summary>
    public static class Parse
    {
        #region TryParse
        #region TryParse byte
        /// <summary>
        /// Forwards to byte.TryParse, which uses NumberStyles.Integer and the current culture:
        /// "255" gives 255 and true, while "256", "-1" or null give false with result 0.
        /// </summary>
        public static bool TryParse(string value, out byte result)
        {
            return byte.TryParse(value, out result);
        }
        /// <summary>
        /// Style and provider go straight to byte.TryParse; with NumberStyles.HexNumber, for
        /// instance, "FF" gives 255, while "0x10" fails because the hex style does not accept the
        /// prefix.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out byte result)
        {
            return byte.TryParse(value, style, provider, out result);
        }
        /// <summary>
        /// Null or empty text is treated as an absent value: result stays null and the method
        /// returns true. Any other text goes to the byte overload above; if that fails, result is
        /// still null but the return is false, so only the bool tells "missing" apart from
        /// "invalid". Whitespace-only text such as " " is not empty, so it is parsed and fails
        /// rather than giving null.
        /// </summary>
        public static bool TryParse(string value, out byte? result)
        {
            var returnResult = true;
            // Setting null before any parsing means the failure branch needs no assignment of its
            // own and never exposes the 0 that a failed inner parse leaves behind.
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                byte innerResult;
                // Binds to the non-nullable byte overload because innerResult is a plain byte; its
                // value is copied into the nullable result only on success.
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        /// <summary>
        /// Same wrapper as the overload above, but the style and provider are passed on. They are
        /// consulted only for non-empty text, so "" returns true with null whatever style is given.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out byte? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                byte innerResult;
                if (TryParse(value, style, provider, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse short
        /// <summary>
        /// short.TryParse covers -32768 through 32767; "40000" overflows and returns false with
        /// result 0.
        /// </summary>
        public static bool TryParse(string value, out short result)
        {
            return short.TryParse(value, out result);
        }
        /// <summary>
        /// With NumberStyles.AllowLeadingSign alone, surrounding whitespace is no longer allowed,
        /// so " 5" fails where the plain overload above accepts it.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out short result)
        {
            return short.TryParse(value, style, provider, out result);
        }
        /// <summary>
        /// "" gives true and null, "12" gives true and 12, and "x" gives false and null, following
        /// the null-or-empty rule of the byte wrapper.
        /// </summary>
        public static bool TryParse(string value, out short? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                short innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        /// <summary>
        /// The style and provider reach only the inner short overload; empty text short-circuits to
        /// true before they are used.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out short? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                short innerResult;
                if (TryParse(value, style, provider, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse ushort
        /// <summary>
        /// ushort.TryParse covers 0 through 65535; "70000" overflows and "-5" is out of range, both
        /// giving false and 0.
        /// </summary>
        public static bool TryParse(string value, out ushort result)
        {
            return ushort.TryParse(value, out result);
        }
        /// <summary>
        /// Style and provider are forwarded unchanged, so a hex style reads "FFFF" as 65535.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out ushort result)
        {
            return ushort.TryParse(value, style, provider, out result);
        }
        /// <summary>
        /// Null or empty text gives true with null; other text must parse as an unsigned 16-bit
        /// value, or the method returns false with null.
        /// </summary>
        public static bool TryParse(string value, out ushort? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                ushort innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        /// <summary>
        /// Same shape as the nullable ushort wrapper above, with style and provider passed to the
        /// inner call only for non-empty text.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out ushort? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                ushort innerResult;
                if (TryParse(value, style, provider, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse int
        /// <summary>
        /// int.TryParse with NumberStyles.Integer accepts a sign and surrounding whitespace but no
        /// group separators, so "1,000" fails and "2147483648" overflows; both return false with 0.
        /// </summary>
        public static bool TryParse(string value, out int result)
        {
            return int.TryParse(value, out result);
        }
        /// <summary>
        /// With NumberStyles.AllowThousands and CultureInfo.InvariantCulture, "1,000" parses as
        /// 1000, which the plain overload above rejects.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out int result)
        {
            return int.TryParse(value, style, provider, out result);
        }
        /// <summary>
        /// Missing text gives true with null, so a caller reading an optional field can treat ""
        /// and absent alike and only react to a false return.
        /// </summary>
        public static bool TryParse(string value, out int? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                int innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        /// <summary>
        /// The provider decides the sign and group symbols of the inner parse; empty text never
        /// reaches it and gives true with null.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out int? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                int innerResult;
                if (TryParse(value, style, provider, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse uint
        /// <summary>
        /// uint.TryParse accepts 0 through 4294967295; a negative value such as "-1" fails rather
        /// than wrapping around.
        /// </summary>
        public static bool TryParse(string value, out uint result)
        {
            return uint.TryParse(value, out result);
        }
        /// <summary>
        /// Forwards style and provider to uint.TryParse; the result is 0 whenever false is
        /// returned.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out uint result)
        {
            return uint.TryParse(value, style, provider, out result);
        }
        /// <summary>
        /// Null or empty text succeeds with null; any text that uint.TryParse rejects returns false
        /// and leaves null.
        /// </summary>
        public static bool TryParse(string value, out uint? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                uint innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        /// <summary>
        /// Nullable uint with caller-chosen style and provider; the inner call is skipped for null
        /// or empty text.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out uint? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                uint innerResult;
                if (TryParse(value, style, provider, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse long
        /// <summary>
        /// long.TryParse covers the signed 64-bit range; "9223372036854775808" overflows and
        /// returns false with 0.
        /// </summary>
        public static bool TryParse(string value, out long result)
        {
            return long.TryParse(value, out result);
        }
        /// <summary>
        /// Style and provider are passed through as given, including any decimal-point allowance
        /// the style adds.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out long result)
        {
            return long.TryParse(value, style, provider, out result);
        }
        /// <summary>
        /// Empty text returns true with null; non-empty text must be a valid long under the current
        /// culture.
        /// </summary>
        public static bool TryParse(string value, out long? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                long innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        /// <summary>
        /// Same null-or-empty rule as the other nullable wrappers, applied over the style and
        /// provider overload for long.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out long? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                long innerResult;
                if (TryParse(value, style, provider, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse ulong
        /// <summary>
        /// ulong.TryParse accepts 0 through 18446744073709551615; anything negative or larger
        /// returns false with 0.
        /// </summary>
        public static bool TryParse(string value, out ulong result)
        {
            return ulong.TryParse(value, out result);
        }
        /// <summary>
        /// Forwards to ulong.TryParse with the given style and provider; a hex style can read up to
        /// "FFFFFFFFFFFFFFFF".
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out ulong result)
        {
            return ulong.TryParse(value, style, provider, out result);
        }
        /// <summary>
        /// Null or empty text succeeds with null; otherwise the plain ulong overload decides both
        /// the value and the return.
        /// </summary>
        public static bool TryParse(string value, out ulong? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                ulong innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        /// <summary>
        /// The last nullable wrapper with style and provider; empty text returns true before the
        /// provider is used.
        /// </summary>
        public static bool TryParse(string value, NumberStyles style, IFormatProvider provider, out ulong? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                ulong innerResult;
                if (TryParse(value, style, provider, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse float
        /// <summary>
        /// float.TryParse uses NumberStyles.Float | AllowThousands and the current culture, so with
        /// a "," group separator "1,5" reads as 15, while in a culture using "," as decimal
        /// separator it reads as 1.5. There is no style or provider overload for float, so callers
        /// cannot pin the culture through this class.
        /// </summary>
        public static bool TryParse(string value, out float result)
        {
            return float.TryParse(value, out result);
        }
        /// <summary>
        /// Missing text gives true with null; other text is parsed by the culture-sensitive float
        /// overload above.
        /// </summary>
        public static bool TryParse(string value, out float? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                float innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse double
        /// <summary>
        /// double.TryParse also uses Float | AllowThousands with the current culture, so exponent
        /// forms such as "1e3" are accepted and give 1000.
        /// </summary>
        public static bool TryParse(string value, out double result)
        {
            return double.TryParse(value, out result);
        }
        /// <summary>
        /// Same null-or-empty wrapper as the float one; a rejected value returns false with null.
        /// </summary>
        public static bool TryParse(string value, out double? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                double innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse decimal
        /// <summary>
        /// decimal.TryParse uses NumberStyles.Number, which allows group separators and a decimal
        /// point but no exponent, so "1e3" fails here even though the double overload accepts it.
        /// </summary>
        public static bool TryParse(string value, out decimal result)
        {
            return decimal.TryParse(value, out result);
        }
        /// <summary>
        /// Empty text yields true with null; other text must satisfy the decimal overload above.
        /// </summary>
        public static bool TryParse(string value, out decimal? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                decimal innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse bool
        /// <summary>
        /// bool.TryParse accepts only "True" or "False", case-insensitive and with surrounding
        /// whitespace; "1", "0" and "yes" return false with false.
        /// </summary>
        public static bool TryParse(string value, out bool result)
        {
            return bool.TryParse(value, out result);
        }
        /// <summary>
        /// Null or empty text is success with null, so a nullable bool can record "not given"
        /// separately from false.
        /// </summary>
        public static bool TryParse(string value, out bool? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                bool innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse DateTime
        /// <summary>
        /// DateTime.TryParse reads the text with the current culture and DateTimeStyles.None, so
        /// the order of day and month in slash-separated text follows the machine's culture.
        /// </summary>
        public static bool TryParse(string value, out DateTime result)
        {
            return DateTime.TryParse(value, out result);
        }
        /// <summary>
        /// Provider and styles are forwarded as given; InvariantCulture with a styles value gives
        /// results that do not depend on the machine's culture.
        /// </summary>
        public static bool TryParse(string value, IFormatProvider provider, DateTimeStyles styles, out DateTime result)
        {
            return DateTime.TryParse(value, provider, styles, out result);
        }
        /// <summary>
        /// Passing null as the provider makes DateTime.TryParse use the current culture, so this
        /// differs from the plain overload only in the styles applied.
        /// </summary>
        public static bool TryParse(string value, DateTimeStyles style, out DateTime result)
        {
            return DateTime.TryParse(value, null, style, out result);
        }
        /// <summary>
        /// Wraps the styles overload just above: empty text gives true with null, and a failed
        /// parse gives false with null.
        /// </summary>
        public static bool TryParse(string value, DateTimeStyles style, out DateTime? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                DateTime innerResult;
                if (TryParse(value, style, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }

        /// <summary>
        /// Wraps the plain culture-sensitive DateTime overload with the same empty-is-null rule as
        /// the other nullable wrappers.
        /// </summary>
        public static bool TryParse(string value, out DateTime? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                DateTime innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse Guid
        /// <summary>
        /// Guid.TryParse accepts the standard textual forms (32 hex digits with or without hyphens,
        /// braces or parentheses); anything else returns false.
        /// </summary>
        public static bool TryParse(string value, out Guid result)
        {
            return Guid.TryParse(value, out result);
        }
        /// <summary>
        /// Missing text gives true with null; malformed text gives false with null.
        /// </summary>
        public static bool TryParse(string value, out Guid? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                Guid innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse TimeSpan
        /// <summary>
        /// TimeSpan.TryParse uses the current culture: "1.02:03:04" is one day, two hours, three
        /// minutes and four seconds, and a bare "90" is read as 90 days.
        /// </summary>
        public static bool TryParse(string value, out TimeSpan result)
        {
            return TimeSpan.TryParse(value, out result);
        }
        /// <summary>
        /// Empty text succeeds with null; non-empty text must be a valid TimeSpan under the current
        /// culture.
        /// </summary>
        public static bool TryParse(string value, out TimeSpan? result)
        {
            var returnResult = true;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                TimeSpan innerResult;
                if (TryParse(value, out innerResult))
                {
                    result = innerResult;
                }
                else
                {
                    returnResult = false;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse Version
        /// <summary>
        /// Converts the string representation of a version to its Version equivalent unless the string is formatted.
        /// </summary>
        /// <param name="value">A string representation of a version.</param>
        /// <param name="result">When this method returns, contains the Version equivalent of the value contained in value if the conversion succeeded, or null if the conversion failed.</param>
        /// <remarks>
        /// This method also accepts just system (double)version format e.g. 8.1 for HOTFIX Build 8.1
        /// </remarks>
        public static bool TryParse(string value, out Version result)
        {
            // Starts as false so that every path not explicitly succeeding reports failure. Unlike
            // the nullable overloads, null or empty text is a failure here, with result null.
            var returnResult = false;
            result = null;
            if (!string.IsNullOrEmpty(value))
            {
                // The split is used only to count parts; a trailing dot such as "1.2." adds an
                // empty part, counts as three, and is then rejected by Version.TryParse.
                var splitDots = value.Split('.');
                switch (splitDots.Length)
                {
                    case 1: // Just major
                    case 2: // Just major.minor
                    case 3: // Just major.minor.build
                    case 4: // standard major.minor.build.revision
                        // For these counts the framework parser does the work and sets result to
                        // null when it fails; "8.1" gives major 8 and minor 1, with build and
                        // revision left undefined as -1.
                        returnResult = Version.TryParse(value, out result);
                        break;
                    case 5: // Custom uploadversion format e.g. 2014.4.29.475.475
                        int major, minor, build;
                        ushort major2, minor2;
                        // int.TryParse accepts negative text, and the Version constructor throws
                        // for a negative component, so the ">= 0" checks turn input like
                        // "-1.0.0.1.1" into a false return rather than an exception. The fifth
                        // part must fit a ushort, 0 through 65535.
                        if (int.TryParse(splitDots[0], out major)
                            && int.TryParse(splitDots[1], out minor)
                            && int.TryParse(splitDots[2], out build)
                            && ushort.TryParse(splitDots[3], out major2)
                            && major2 <= short.MaxValue
                            && ushort.TryParse(splitDots[4], out minor2)
                            && major >= 0 && minor >= 0 && build >= 0)
                        {
                            // Packs the last two parts into the 32-bit revision, the fourth in the
                            // high 16 bits and the fifth in the low 16 bits; for 2014.4.29.475.475
                            // the revision is (475 << 16) | 475 = 31130075. Both parts are ushort
                            // so each fits its half; a fourth part of 32768 or more, which would set
                            // the sign bit, returns false above.
                            result = new Version(major, minor, build, (major2 << 16) | minor2);
                            returnResult = true;
                        }
                        // When any check above fails, result keeps the null set at the start and
                        // returnResult stays false.
                        break;
                    default: // we have no idea how to handle the request!
                        // Six or more parts, such as "1.2.3.4.5.6", end here and return false with
                        // result null.
                        break;
                }
            }
            return returnResult;
        }
        #endregion
        #region TryParse Generic
        /// <summary>
        /// Converts the string representation of a value to its equivalent unless the string is formatted.
        /// Generics are also supported and will throw an exception at runtime if it is unable to create the
        /// node of type inferred by the Generic.
        /// </summary>
        /// <param name="value">A string representation of a value.</param>
        /// <param name="result">When this method returns, contains the equivalent of the value contained in value if the conversion succeeded, or null if the conversion failed.</param>
        public static bool TryParse<T>(string value, out T result)
        {
            // Starts as false so that a failed typed parse needs no extra assignment; only the
            // success paths set it to true.
            var returnResult = false;
            var resultType = typeof(T);
            // default(T) is null for Nullable<T> and reference types and zero for numeric types,
            // which is what the caller sees on every failing path.
            result = default(T);
            // verify that nulls are only accepted if it's desired (value is null and resultType is Nullable<T>)
            if (resultType.IsNullable() && String.IsNullOrEmpty(value))
            {
                // Returns true with default(T), which is null for a Nullable<T>, matching the
                // nullable overloads where missing text counts as success; the supported-type
                // checks below are never reached, so this path succeeds for any type IsNullable
                // flags.
                result = default(T);
                returnResult = true;
            }
            else
            {
                // Reached for non-empty text, or for any text when IsNullable does not flag T. For
                // a flagged type the dispatch below runs on what GetNullableBaseType returns, and
                // a null from it throws InvalidOperationException instead of silently matching no
                // branch.
                if (resultType.IsNullable())
                {
                    resultType = resultType.GetNullableBaseType();
                    if (resultType == null)
                    {
                        throw new InvalidOperationException();
                    }
                }

                // Strings need no conversion: the text is returned as it is and this branch always
                // succeeds, including for null text when the first branch was not taken.
                if (resultType == typeof(string))
                {
                    // The detour through object is needed because a generic T cannot be cast
                    // directly from a concrete type; it cannot fail here since resultType was just
                    // matched.
                    result = (T)(object)value;
                    returnResult = true;
                }
                else if (resultType == typeof(byte))
                {
                    byte convertedResult;
                    if (TryParse(value, out convertedResult))
                    {
                        // When T is byte?, the boxed byte unboxes into Nullable<byte>, which the
                        // runtime allows, so this one line serves both byte and byte?;
                        // TryParse<byte?>("7", out r) sets r to 7 and returns true.
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(short))
                {
                    short convertedResult;
                    // A failed parse leaves result at default(T) and returnResult false;
                    // TryParse<short>("abc", out r) returns false with r equal to 0.
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(int))
                {
                    // Empty text with T = int falls through to here, because the first branch
                    // needs a nullable type, so int.TryParse("") makes the call return false with
                    // 0.
                    int convertedResult;
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(long))
                {
                    // Same pattern for long; the framework's 64-bit range and current culture
                    // apply.
                    long convertedResult;
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(ushort))
                {
                    // Unsigned types go through their own overloads, so negative text fails here
                    // instead of wrapping around.
                    ushort convertedResult;
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(uint))
                {
                    // For uint, the current-culture overload with NumberStyles.Integer is used;
                    // the generic path offers no way to pass a style.
                    uint convertedResult;
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(ulong))
                {
                    // ulong values above long.MaxValue still parse here because this branch never
                    // goes through a signed type.
                    ulong convertedResult;
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(DateTime))
                {
                    DateTime convertedResult;
                    // Only the plain DateTime overload is reachable from the generic path, so
                    // parsing uses the current culture and DateTimeStyles.None; a provider or
                    // styles need the typed overloads.
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(bool))
                {
                    // bool keeps its strict forms here too, so TryParse<bool>("1", out b) returns
                    // false with b false.
                    bool convertedResult;
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(float))
                {
                    float convertedResult;
                    // float and double below share the current-culture Float | AllowThousands
                    // reading of the typed overloads.
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(double))
                {
                    double convertedResult;
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(decimal))
                {
                    decimal convertedResult;
                    // decimal keeps NumberStyles.Number, so exponent text that the double branch
                    // accepts fails here.
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else if (resultType == typeof(Guid))
                {
                    Guid convertedResult;
                    // Guid text is checked by Guid.TryParse; a malformed value gives false and
                    // default(T).
                    if (TryParse(value, out convertedResult))
                    {
                        result = (T)(object)convertedResult;
                        returnResult = true;
                    }
                }
                else
                {
                    // Any other type, including TimeSpan, Version, enums and char, throws
                    // NotSupportedException naming the type rather than returning false; TimeSpan
                    // and Version are handled only by their typed overloads. A nullable
                    // unsupported type with empty text still returns true, because the first
                    // branch is taken before any type is checked.
                    throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture,
                                                        "TryParse not supported for data type '{0}'",
                                                        resultType.Name));
                }
            }

            return returnResult;
        }
        #endregion
        #region TryParse IEnumerable<T>
        #region TryParse byte
        public static bool TryParse(string value, out IEnumerable<byte> result)
        {
            // The separator comes from CultureInfo.CurrentCulture when the call runs, so the same
            // text splits differently by culture: "1,2" gives two values where the list separator
            // is "," but one piece "1,2" where it is ";", which then fails as a number.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<byte?> result)
        {
            // Nullable element version; the separator comes from the current culture, as in the
            // overload above.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse short
        public static bool TryParse(string value, out IEnumerable<short> result)
        {
            // Same forwarding with short elements; each piece must fit -32768 through 32767.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<short?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse ushort
        public static bool TryParse(string value, out IEnumerable<ushort> result)
        {
            // Unsigned 16-bit list; negative pieces make the call report failure.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<ushort?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse int
        public static bool TryParse(string value, out IEnumerable<int> result)
        {
            // Int list with the culture's separator; because int parsing rejects group separators,
            // a "," inside a number can only be read as a list separator.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<int?> result)
        {
            // Nullable int list; with a "," list separator, "1,,3" gives 1, null and 3 when the
            // split keeps the empty middle piece.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse uint
        public static bool TryParse(string value, out IEnumerable<uint> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<uint?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse long
        public static bool TryParse(string value, out IEnumerable<long> result)
        {
            // 64-bit signed list forwarding to the separator overload.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<long?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse ulong
        public static bool TryParse(string value, out IEnumerable<ulong> result)
        {
            // 64-bit unsigned list forwarding to the separator overload.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<ulong?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse float
        public static bool TryParse(string value, out IEnumerable<float> result)
        {
            // For float lists the list separator and the number format both come from the current
            // culture; if the list separator is the same as the group separator, "1,5" is split
            // into two values instead of being read as one.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<float?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse double
        public static bool TryParse(string value, out IEnumerable<double> result)
        {
            // Double list with the current culture's separator; each piece uses the current
            // culture for its number format.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<double?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse decimal
        public static bool TryParse(string value, out IEnumerable<decimal> result)
        {
            // Decimal list; each piece uses NumberStyles.Number, so exponent text fails.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<decimal?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse bool
        public static bool TryParse(string value, out IEnumerable<bool> result)
        {
            // Bool list: each piece must be "True" or "False", case-insensitive.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<bool?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse DateTime
        public static bool TryParse(string value, out IEnumerable<DateTime> result)
        {
            // DateTime list; the separator must differ from any character used inside the date
            // text, or dates are split apart.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, IFormatProvider provider, DateTimeStyles styles, out IEnumerable<DateTime> result)
        {
            // The provider affects how each piece is parsed but not the split: the separator still
            // comes from the current culture, not from the provider.
            return TryParse(value, provider, styles, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, DateTimeStyles style, out IEnumerable<DateTime> result)
        {
            // Applies the given styles to every piece, with the current culture as both parser
            // culture and separator source.
            return TryParse(value, style, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, DateTimeStyles style, out IEnumerable<DateTime?> result)
        {
            // Nullable DateTime list with styles; empty pieces become null and count as parsed.
            return TryParse(value, style, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<DateTime?> result)
        {
            // Nullable DateTime list using the plain culture-sensitive overload for each non-empty
            // piece.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse Guid
        public static bool TryParse(string value, out IEnumerable<Guid> result)
        {
            // Guid list; a separator that can occur inside a Guid's text form, such as "-", would
            // split a Guid apart.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<Guid?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse TimeSpan
        public static bool TryParse(string value, out IEnumerable<TimeSpan> result)
        {
            // TimeSpan list; a ":" separator would split the time components apart, so the
            // culture's list separator has to be something else for this to work.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParse(string value, out IEnumerable<TimeSpan?> result)
        {
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse Version
        public static bool TryParse(string value, out IEnumerable<Version> result)
        {
            // Version list; each piece goes through the Version overload, so null or empty pieces
            // fail rather than becoming null.
            return TryParse(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region TryParse Generic
        public static bool TryParse<T>(string value, out IEnumerable<T> result)
        {
            // Generic list; each piece goes through TryParse<T>, so an unsupported T throws
            // NotSupportedException instead of returning false.
            return TryParse<T>(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        #endregion
        #region Seperator
        #region TryParse byte
        /// <summary>
        /// Null or empty text is never split; it is wrapped as a one-element array, so an empty
        /// list input gives exactly one piece. For byte that piece fails and the call returns
        /// false; for byte? the same input gives a single null and true.
        /// </summary>
        public static bool TryParse(string value, string seperator, out IEnumerable<byte> result)
        {
            // Checking first keeps a null value from having Split called on it.
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            // The array is sized from the piece count, so each piece has its own slot at the same
            // position.
            var results = new byte[values.Length];
            // result is assigned before parsing, so the caller receives this same array whether
            // true or false is returned, holding whatever the per-piece parses wrote.
            result = results;

            // The indexed All pairs each piece with its position, and the out argument writes that
            // piece's parse straight into results[i]; the method returns All's result. A slot
            // whose piece fails holds 0, because byte.TryParse writes 0 on failure.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<byte?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new byte?[values.Length];
            result = results;

            // Each piece uses the nullable byte overload, so an empty piece gives null and counts
            // as parsed while "x" gives null and counts as failed; only the return value tells
            // them apart.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse short
        public static bool TryParse(string value, string seperator, out IEnumerable<short> result)
        {
            // Same split-and-fill pattern with short elements; a single empty input becomes one
            // piece that fails for short.
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new short[values.Length];
            result = results;

            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<short?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new short?[values.Length];
            result = results;

            // Pieces use the nullable short wrapper, so missing entries produce null slots rather
            // than a failure.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse ushort
        public static bool TryParse(string value, string seperator, out IEnumerable<ushort> result)
        {
            // Unsigned 16-bit pieces; the one-element fallback for empty input applies here too.
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new ushort[values.Length];
            result = results;

            // A piece outside 0 through 65535 is written as 0 and reported as failed.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<ushort?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new ushort?[values.Length];
            result = results;

            // Nullable ushort pieces: empty pieces become null, invalid ones become null and count
            // as failed.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse int
        public static bool TryParse(string value, string seperator, out IEnumerable<int> result)
        {
            // For int, "1, 2" with "," splits into "1" and " 2", and the second still parses
            // because NumberStyles.Integer allows surrounding whitespace.
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new int[values.Length];
            result = results;

            // Each slot receives int.TryParse's output for its piece, including 0 for a piece that
            // fails.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<int?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new int?[values.Length];
            result = results;

            // Nullable int pieces; "1,,3" with a "," separator fills 1, null and 3 when the split
            // keeps the empty piece.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse uint
        public static bool TryParse(string value, string seperator, out IEnumerable<uint> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new uint[values.Length];
            result = results;

            // uint pieces; negative text fails per piece and its slot is left at 0.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<uint?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new uint?[values.Length];
            result = results;

            // Nullable uint pieces follow the null-or-empty-is-success rule for each piece.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse long
        public static bool TryParse(string value, string seperator, out IEnumerable<long> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new long[values.Length];
            result = results;

            // long pieces filled in place by position.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<long?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new long?[values.Length];
            result = results;

            // Nullable long pieces; the returned array always has as many slots as the split
            // produced.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse ulong
        public static bool TryParse(string value, string seperator, out IEnumerable<ulong> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new ulong[values.Length];
            result = results;

            // ulong pieces filled in place by position.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<ulong?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new ulong?[values.Length];
            result = results;

            // Nullable ulong pieces; empty text as a whole gives a single null slot and true.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse float
        public static bool TryParse(string value, string seperator, out IEnumerable<float> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new float[values.Length];
            result = results;

            // float pieces are parsed with the current culture, so the decimal separator must
            // differ from the separator used here.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<float?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new float?[values.Length];
            result = results;

            // Nullable float pieces; empty pieces give null and count as success.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse double
        public static bool TryParse(string value, string seperator, out IEnumerable<double> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new double[values.Length];
            result = results;

            // double pieces accept exponent text, as in the single-value overload.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<double?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new double?[values.Length];
            result = results;

            // Nullable double pieces, parsed by the current-culture double overload when not
            // empty.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse decimal
        public static bool TryParse(string value, string seperator, out IEnumerable<decimal> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new decimal[values.Length];
            result = results;

            // decimal pieces use NumberStyles.Number, so an exponent in any piece counts as a
            // failure.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<decimal?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new decimal?[values.Length];
            result = results;

            // Nullable decimal pieces; missing entries are null rather than zero.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse bool
        public static bool TryParse(string value, string seperator, out IEnumerable<bool> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new bool[values.Length];
            result = results;

            // bool pieces must each be "True" or "False"; a failed piece leaves false in its slot,
            // which looks the same as a parsed "False".
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<bool?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new bool?[values.Length];
            result = results;

            // Nullable bool pieces keep "not given" as null, apart from false.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse DateTime
        public static bool TryParse(string value, string seperator, out IEnumerable<DateTime> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new DateTime[values.Length];
            result = results;

            // Each DateTime piece uses the current culture and DateTimeStyles.None.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, IFormatProvider provider, DateTimeStyles styles, string seperator, out IEnumerable<DateTime> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new DateTime[values.Length];
            result = results;

            // The provider and styles are applied to each piece through the four-argument DateTime
            // overload.
            return values.All((x, i) => TryParse(x, provider, styles, out results[i]));
        }
        public static bool TryParse(string value, DateTimeStyles style, string seperator, out IEnumerable<DateTime> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new DateTime[values.Length];
            result = results;

            // Binds to the styles overload that passes a null provider, so each piece is read with
            // the current culture.
            return values.All((x, i) => TryParse(x, style, out results[i]));
        }
        public static bool TryParse(string value, DateTimeStyles style, string seperator, out IEnumerable<DateTime?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new DateTime?[values.Length];
            result = results;

            // Binds to the nullable styles overload, so empty pieces become null and count as
            // success.
            return values.All((x, i) => TryParse(x, style, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<DateTime?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new DateTime?[values.Length];
            result = results;

            // Nullable DateTime pieces without styles; the whole-empty input gives a single null
            // and true.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse Guid
        public static bool TryParse(string value, string seperator, out IEnumerable<Guid> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new Guid[values.Length];
            result = results;

            // Guid pieces filled by position; a failed piece is reported through the return value.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<Guid?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new Guid?[values.Length];
            result = results;

            // Nullable Guid pieces; missing entries become null.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse TimeSpan
        public static bool TryParse(string value, string seperator, out IEnumerable<TimeSpan> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new TimeSpan[values.Length];
            result = results;

            // TimeSpan pieces use the current culture; a bare number in a piece is read as days.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        public static bool TryParse(string value, string seperator, out IEnumerable<TimeSpan?> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new TimeSpan?[values.Length];
            result = results;

            // Nullable TimeSpan pieces; empty pieces become null.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse Version
        public static bool TryParse(string value, string seperator, out IEnumerable<Version> result)
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new Version[values.Length];
            result = results;

            // Binds to the Version overload, which treats empty text as a failure, so an empty
            // input makes this return false with a single null slot.
            return values.All((x, i) => TryParse(x, out results[i]));
        }
        #endregion
        #region TryParse Generic
        public static bool TryParse<T>(string value, string seperator, out IEnumerable<T> result)
        {
            // The same empty-input fallback as the typed lists; with a nullable T the single empty
            // piece succeeds as default(T).
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new T[values.Length];
            result = results;

            // Each piece goes through TryParse<T>, so an unsupported T makes the first piece that
            // reaches it throw NotSupportedException out of this method.
            return values.All((x, i) => TryParse<T>(x, out results[i]));
        }
        #endregion
        #endregion
        #endregion
        #region Enum
        #region TryParse
        public static bool TryParseEnum<T>(string value, out T result) where T : struct,
                                          IConvertible
        {
            // Forwards with ignoreCase false, so names must match their case exactly.
            return TryParseEnum(value, false, out result);
        }
        public static bool TryParseEnum<T>(string value, bool ignoreCase, out T result) where T : struct,
                                        IConvertible
        {
            // Enum.TryParse accepts member names, comma-separated names for flag combinations and
            // numeric text, including numbers that match no member, such as "42". The constraint
            // also admits non-enum structs like int, and Enum.TryParse throws ArgumentException
            // for a T that is not an enum.
            return Enum.TryParse(value, ignoreCase, out result);
        }
        public static bool TryParseEnum<T>(string value, out IEnumerable<T> result) where T : struct,
                                          IConvertible
        {
            // With a "," list separator, flag text such as "Read, Write" is split into two pieces
            // before Enum.TryParse sees it, so each name is parsed alone rather than combined into
            // one value.
            return TryParseEnum(value, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParseEnum<T>(string value, bool ignoreCase, out IEnumerable<T> result) where T : struct,
                                                                IConvertible
        {
            // Forwards with the culture's list separator, keeping the caller's ignoreCase for
            // every piece.
            return TryParseEnum(value, ignoreCase, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParseEnum<T>(string value, string seperator, out IEnumerable<T> result) where T : struct,
                                                                IConvertible
        {
            // Empty input becomes one empty piece, and Enum.TryParse rejects empty text, so an
            // empty enum list returns false, unlike the nullable numeric lists.
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new T[values.Length];
            result = results;

            // Binds to the two-argument TryParseEnum, so every piece is matched with
            // case-sensitive names.
            return values.All((x, i) => TryParseEnum(x, out results[i]));
        }
        public static bool TryParseEnum<T>(string value, bool ignoreCase, string seperator, out IEnumerable<T> result) where T : struct,
                                        IConvertible
        {
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new T[values.Length];
            result = results;

            // The ignoreCase flag is applied to each piece; a failed piece leaves default(T) in
            // its slot.
            return values.All((x, i) => TryParseEnum(x, ignoreCase, out results[i]));
        }
        #endregion
        #endregion

        #region TryParseExact
        public static bool TryParseExact(string value, string format, IFormatProvider provider, DateTimeStyles style, out DateTime result)
        {
            // DateTime.TryParseExact requires the text to match the format exactly: with "HH:mm",
            // "07:30" parses but "07.30" fails. The provider supplies culture-specific names and
            // symbols used by the format.
            return DateTime.TryParseExact(value, format, provider, style, out result);
        }
        public static bool TryParseExact(string value, string format, IFormatProvider provider, DateTimeStyles style, out IEnumerable<DateTime> result)
        {
            // The split uses the current culture's list separator, while format, provider and
            // style apply to each piece.
            return TryParseExact(value, format, provider, style, CultureInfo.CurrentCulture.TextInfo.ListSeparator, out result);
        }
        public static bool TryParseExact(string value, string format, IFormatProvider provider, DateTimeStyles style, string seperator, out IEnumerable<DateTime> result)
        {
            // Empty input becomes a single empty piece, which no format matches, so the call
            // returns false.
            var values = string.IsNullOrEmpty(value) ? new[] { value } : value.Split(seperator);
            var results = new DateTime[values.Length];
            result = results;

            // Every piece must match the same format; each slot gets TryParseExact's output for
            // its piece, and a failed piece gets the default DateTime.
            return values.All((x, i) => TryParseExact(x, format, provider, style, out results[i]));
        }
        #endregion
        #endregion
    }
}
