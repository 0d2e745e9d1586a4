#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using Vellalor.digiTICKET.Utilities.Parsing;
using System.Linq;
using System.Reflection.Emit;

#endregion

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>
    /// Conversion for enumerations that represent "flags"
    /// </summary>
    /// <typeparam name="TEnum">
    /// The enumeration type to convert.
    /// </typeparam>
    /// <remarks>
    /// This code was inspired by:
    /// http://stackoverflow.com/questions/642542/how-to-get-next-or-previous-enum-value-in-c-sharp
    /// And then modified into what you see now.
    /// </remarks>
    public class EnumFlagsTypeConverter<TEnum> : EnumTypeConverter<TEnum>
        where TEnum : struct, IConvertible
    {
        #region Fields

        /// <summary>
        /// Built once per enumeration type when the generic class is first used; an underlying type
        /// other than the six listed makes that first use throw.
        /// </summary>
        private static readonly TryGetValueDelegate<string, TEnum> _TryGetEnumValueDelegate = GetTryGetValueDelegate();
        private static Func<object, TEnum> _ToEnumDelegate = GetToEnumDelegate();

        #endregion
        #region Methods

        /// <summary>
        /// Attempt to convert the specified <paramref name="value"/> from <typeparamref name="TEnum"/> to <see cref="String"/>.
        /// </summary>
        /// <param name="context">
        /// Optional context information for the method
        /// </param>
        /// <param name="culture">
        /// Information about the current culture, if <c>null</c> then this information should be gathered 
        /// from the <see cref="CultureInfo.CurrentCulture"/>
        /// </param>
        /// <param name="value">
        /// Source value to convert.
        /// </param>
        /// <param name="result">
        /// The result of the conversion, if the source list could be successfully converted, otherwise 
        /// <c>null</c>.
        /// </param>
        /// <returns>
        /// <c>true</c> if the source string successfully converted, <c>false</c> otherwise.
        /// </returns>
        public override bool TryConvertFrom(ITypeDescriptorContext context,
                                            CultureInfo culture,
                                            TEnum value,
                                            out string result)
        {
            // Flags formatting always succeeds, so this never returns false.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Attempt to convert the specified <see cref="CustomTypeConverter{T}.Value"/> from 
        /// <see cref="String"/> to <typeparamref name="TEnum"/>
        /// </summary>
        /// <param name="context">
        /// Optional context information for the method
        /// </param>
        /// <param name="culture">
        /// Information about the current culture, if <c>null</c> then this information should be gathered 
        /// from the <see cref="CultureInfo.CurrentCulture"/>
        /// </param>
        /// <param name="value">
        /// Source value to convert.
        /// </param>
        /// <param name="result">
        /// The result of the conversion, if the source could be successfully converted, otherwise 
        /// <c>null</c>.
        /// </param>
        /// <returns>
        /// <c>true</c> if the source successfully converted, <c>false</c> otherwise.
        /// </returns>
        public override bool TryConvertTo(ITypeDescriptorContext context,
                                          CultureInfo culture,
                                          string value,
                                          out TEnum result)
        {
            return TryParse(value, out result);
        }

        /// <summary>
        /// Formats the raw number with the invariant culture so the text is the same on every
        /// machine.
        /// </summary>
        private static Func<TEnum, string> GetEnumToStringDelegate()
        {
            // get the underlying type
            var underlyingType = Enum.GetUnderlyingType(typeof (TEnum));

            if (underlyingType == typeof (short))
                return x => x.ToInt16(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            if (underlyingType == typeof(ushort))
                return x => x.ToUInt16(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            if (underlyingType == typeof(int))
                return x => x.ToInt32(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            if (underlyingType == typeof(uint))
                return x => x.ToUInt32(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            if (underlyingType == typeof(long))
                return x => x.ToInt64(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            if (underlyingType == typeof(ulong))
                return x => x.ToUInt64(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            throw new NotSupportedException();
        }

        /// <summary>
        /// The ulong accumulated by parsing is narrowed to the underlying type before being boxed
        /// as the enumeration; a byte or sbyte underlying type is not supported.
        /// </summary>
        private static Func<object, TEnum> GetToEnumDelegate()
        {
            // get the underlying type
            var underlyingType = Enum.GetUnderlyingType(typeof (TEnum));

            if (underlyingType == typeof (short))
                return x => (TEnum)(object)Convert.ToInt16(x);

            if (underlyingType == typeof (ushort))
                return x => (TEnum)(object)Convert.ToUInt16(x);

            if (underlyingType == typeof (int))
                return x => (TEnum)(object)Convert.ToInt32(x);

            if (underlyingType == typeof (uint))
                return x => (TEnum)(object)Convert.ToUInt32(x);

            if (underlyingType == typeof (long))
                return x => (TEnum)(object)Convert.ToInt64(x);

            if (underlyingType == typeof (ulong))
                return x => (TEnum)(object)Convert.ToUInt64(x);

            throw new NotSupportedException();
        }

        /// <summary>
        /// Picks a numeric parser matching the underlying type so that a number is read with that
        /// type's range.
        /// </summary>
        private static TryGetValueDelegate<string, TEnum> GetTryGetValueDelegate()
        {
            // get the underlying type
            var underlyingType = Enum.GetUnderlyingType(typeof (TEnum));

            if (underlyingType == typeof (short))
                return TryGetValueInt16;

            if (underlyingType == typeof (ushort))
                return TryGetValueUInt16;

            if (underlyingType == typeof (int))
                return TryGetValueInt32;

            if (underlyingType == typeof (uint))
                return TryGetValueUInt32;

            if (underlyingType == typeof (long))
                return TryGetValueInt64;

            if (underlyingType == typeof (ulong))
                return TryGetValueUInt64;

            throw new NotSupportedException();
        }

        /// <summary>
        /// Parses the <paramref name="value"/> into its corresponding <typeparamref name="TEnum"/> value.
        /// </summary>
        /// <param name="value">
        /// The value to parse into a <typeparamref name="TEnum"/>.  A valid "flag" enumeration will 
        /// be a comma-separated list of enumeration names and/or numeric values, for example "1, 32, 64" would
        /// result in the value of `97`.
        /// </param>
        /// <returns>
        /// The corresponding <typeparamref name="TEnum"/> value.
        /// </returns>
        public static TEnum Parse(string value)
        {
            // Wraps TryParse and turns failure into a FormatException naming the text and the
            // enumeration type.
            TEnum result;
            if (!TryParse(value, out result))
                throw new FormatException(String.Format(CultureInfo.InvariantCulture,
                                                        "Unable to parse '{0}' into a {1}",
                                                        value,
                                                        typeof (TEnum).Name));
            return result;
        }

        /// <summary>
        /// Returns the string representation of the specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value">
        /// The value to parse into a string.
        /// </param>
        /// <returns>
        /// The string representation of the <paramref name="value"/>.
        /// </returns>
        public static string Parse(TEnum value)
        {
            // TryParse for an enumeration value always returns true, so this throw is not reached
            // in practice.
            string result;
            if (!TryParse(value, out result))
                throw new FormatException(String.Format(CultureInfo.InvariantCulture,
                                                        "Unable to parse '{0}' into a {1}",
                                                        value,
                                                        typeof (string).Name));
            return result;
        }

        private static bool TryGetValueInt16(string key, out TEnum result)
        {
            short value;
            if (Parsing.Parse.TryParse(key, out value))
            {
                result = (TEnum) (object) value;
                return true;
            }

            result = default(TEnum);
            return false;
        }

        private static bool TryGetValueInt32(string key, out TEnum result)
        {
            int value;
            if (Parsing.Parse.TryParse(key, out value))
            {
                result = (TEnum)(object)value;
                return true;
            }

            result = default(TEnum);
            return false;
        }

        private static bool TryGetValueInt64(string key, out TEnum result)
        {
            long value;
            if (Parsing.Parse.TryParse(key, out value))
            {
                result = (TEnum)(object)value;
                return true;
            }

            result = default(TEnum);
            return false;
        }

        private static bool TryGetValueUInt16(string key, out TEnum result)
        {
            ushort value;
            if (Parsing.Parse.TryParse(key, out value))
            {
                result = (TEnum)(object)value;
                return true;
            }

            result = default(TEnum);
            return false;
        }

        private static bool TryGetValueUInt32(string key, out TEnum result)
        {
            uint value;
            if (Parsing.Parse.TryParse(key, out value))
            {
                result = (TEnum)(object)value;
                return true;
            }

            result = default(TEnum);
            return false;
        }

        private static bool TryGetValueUInt64(string key, out TEnum result)
        {
            ulong value;
            if (Parsing.Parse.TryParse(key, out value))
            {
                result = (TEnum)(object)value;
                return true;
            }

            result = default(TEnum);
            return false;
        }

        /// <summary>
        /// Parses the <paramref name="value"/> into its corresponding <typeparamref name="TEnum"/> value.
        /// </summary>
        /// <param name="value">
        /// The value to parse into a <typeparamref name="TEnum"/>. A valid "flag" enumeration will 
        /// be a comma-separated list of enumeration names and/or numeric values, for example "1, 32, 64" would
        /// result in the value of `97`.
        /// </param>
        /// <param name="result">
        /// The parsed representation of the <paramref name="value"/>, otherwise 
        /// <see cref="P:Default(TEnum)"/>
        /// </param>
        /// <returns>
        /// <c>true</c> if <paramref name="value"/> could successfully be parsed, <c>false</c> otherwise.
        /// </returns>
        public static bool TryParse(string value, out TEnum result)
        {
            // Null, empty or delimiter-only text fails and leaves the result at the default value.
            var retval = false;
            result = default(TEnum);

            if (!string.IsNullOrEmpty(value))
            {
                var split = Split(value).Where(x => !string.IsNullOrEmpty(x)).ToArray();
                if (split.Length > 0)
                {
                    retval = true;
                    // Parts are added rather than OR-ed, so "1, 32, 64" gives 97 but a repeated
                    // flag such as "1, 1" gives 2.
                    var enumValue = 0UL;
                    foreach (var s in Split(value))
                    {
                        // A part starting with a digit is read as a number; any other part is
                        // looked up by name ignoring case.
                        if (char.IsDigit(s[0]))
                        {
                            ulong numValue;
                            if (Parsing.Parse.TryParse(s, out numValue))
                                enumValue += numValue;
                            else
                            {
                                retval = false;
                                break;
                            }
                        }
                        else
                        {
                            TEnum parsed;
                            // Enum.TryParse also accepts combined or numeric text, but Split has
                            // already broken the input into single names.
                            if (Enum.TryParse(s, true, out parsed))
                                enumValue += Convert.ToUInt64(parsed);
                            else
                            {
                                retval = false;
                                break;
                            }
                        }
                    }
                    // Still assigned after a failed part, so the result holds the flags read
                    // before the failure even though false is returned.
                    result = _ToEnumDelegate(enumValue);
                }
            }
            return retval;
        }

        /// <summary>
        /// Every character other than a letter, digit or underscore separates parts, so "A, B|C"
        /// yields A, B and C; runs of separators produce no empty parts.
        /// </summary>
        private static string[] Split(string value)
        {
            var items = new List<string>();

            // split on anything non-alphanumeric or '_'
            var index = 0;
            var startIndex = 0;
            for (var n = value.Length; index < n; ++index)
            {
                var ch = value[index];
                if (!char.IsLetterOrDigit(ch) && ch != '_')
                {
                    // found a delimiter
                    if (startIndex < index)
                        items.Add(value.Substring(startIndex, index - startIndex));
                    startIndex = index + 1;
                }
            }

            // add any left-overs
            if (startIndex < index)
                items.Add(value.Substring(startIndex, index - startIndex));

            return items.ToArray();
        }

        /// <summary>
        /// Returns the string representation of the specified <paramref name="value"/>.
        /// </summary>
        /// <param name="value">
        /// The value to parse into a string.
        /// </param>
        /// <param name="result">
        /// The result of parsing the <paramref name="value"/> into a string, otherwise <c>null</c>.
        /// </param>
        /// <returns>
        /// The string representation of the <paramref name="value"/>.
        /// </returns>
        public static bool TryParse(TEnum value, out string result)
        {
            var numValue = Convert.ToUInt64(value);
            // Zero prints its defined name if the enumeration has one, otherwise "0".
            if (numValue == 0UL)
                result = Enum.IsDefined(typeof(TEnum), value) ? value.ToString() : "0";
            else
            {
                var values = new List<string>();
                // Walks from the largest defined value down so that a combined flag, such as one
                // worth 3, is taken before its single bits 1 and 2.
                foreach (var enumerationValue in Enum.GetValues(typeof(TEnum))
                                                     .GetSelect<ulong>(Convert.ToUInt64)
                                                     .Reverse()
                                                     .ToArray())
                {
                    if (enumerationValue != 0UL &&
                        (numValue & enumerationValue) == enumerationValue)
                    {
                        // Inserting at the front keeps the output in ascending order even though
                        // the walk goes downwards.
                        values.Insert(0, _ToEnumDelegate(enumerationValue).ToString());
                        // Clears the matched bits so that smaller flags already covered by a
                        // combined value are not listed again.
                        numValue &= ~enumerationValue;
                        if (numValue == 0UL)
                            break;
                    }
                }

                // check to see if we missed any flags
                if (numValue != 0UL)
                    values.Add(numValue.ToString());

                // Joined with a bare comma, which Split reads back as a separator.
                result = string.Join(",", values.ToArray());
            }

            return true;
        }

        #endregion
    }
}
