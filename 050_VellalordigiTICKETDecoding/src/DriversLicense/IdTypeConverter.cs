#region Imports

using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

#endregion

namespace Vellalor.digiTICKET.Decoding.DriversLicense
{
    /// <summary>
    ///   A converter that converters to and from string and IdType.
    /// </summary>
    public class IdTypeConverter : CustomTypeConverter<IdType>
    {
        /// <param name="culture">
        ///   Provides information about the language call type value to convert from.
        /// </param>
        /// <param name="value">
        ///   Specifies the source object that will be converted to string.
        /// </param>
        /// <param name="result">
        ///   The string that will contains the converted value.
        /// </param>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, IdType value,
                                            out string result)
        {
            // Formatting goes through the shared static helper so the type converter and direct
            // callers produce the same text.
            return TryConvert(value, out result);
        }


        /// <param name="culture">
        ///   Provides information about the language call type value to convert from.
        /// </param>
        /// <param name="value">
        ///   Specifies the string that will be converted to IdType.
        /// </param>
        /// <param name="result">
        ///   The IdType that will contains the converted value.
        /// </param>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out IdType result)
        {
            // Parsing shares TryConvert, so null or empty input returns false here instead of
            // throwing.
            return TryConvert(value, out result);
        }


        /// <summary>
        /// Converts the value to the approriate IdType or returns null if the value cannot be converted.
        /// </summary>
        /// <param name="value">The vlaue to convert.</param>
        /// <returns>An IdType value or null.</returns>
        public static IdType? ConvertOrNull(string value)
        {
            // Starts as null, so any value TryConvert rejects, including null or empty, yields
            // null and never the IdOnly placeholder.
            var returnValue = default(IdType?);

            IdType localValue;
            if (TryConvert(value, out localValue))
            {
                returnValue = localValue;
            }

            return returnValue;
        }


        public static bool TryConvert(string value, out IdType result)
        {
            var returnValue = false;
            // IdOnly is only a placeholder for the out parameter; on a false return it means
            // nothing, so callers must test the return value.
            result = IdType.IdOnly;
            // The empty check guards ToUpperInvariant from a null value and makes "" fail rather
            // than match a case.
            if (false == String.IsNullOrEmpty(value))
            {
                returnValue = true;
                switch (value.ToUpperInvariant())
                {
                    // Three spellings are accepted for ID only, with and without the space, plus
                    // the bare "ID". Other spacing or punctuation fails.
                    case "IDONLY":
                    case "ID ONLY":
                    case "ID":
                        result = IdType.IdOnly;
                        break;
                    case "PERMIT":
                        result = IdType.Permit;
                        break;
                    case "LICENSE":
                    // "DRIVER" is accepted as a synonym for License, so formatting the result
                    // gives "License", not "DRIVER".
                    case "DRIVER":
                        result = IdType.License;
                        break;
                    case "MILITARY":
                        result = IdType.Military;
                        break;
                    default:
                        returnValue = false;
                        break;
                }
            }

            return returnValue;
        }


        /// <summary>
        /// Always succeeds; the text is the enum member name, such as "IdOnly", which
        /// TryConvert(string) accepts back because matching ignores case.
        /// </summary>
        public static bool TryConvert(IdType value, out string result)
        {
            result = value.ToString();
            return true;
        }
    }
}
