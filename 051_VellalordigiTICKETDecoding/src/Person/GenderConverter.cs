/*
 * Converts between Gender values and text. It parses M or MALE and F or FEMALE in any case, and
 * writes a Gender as its member name. The type-converter overrides and the static helpers share
 * the same two TryConvert methods.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.Person
{
    public class GenderConverter : CustomTypeConverter<Gender>
    {
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Gender value, out string result)
        {
            return TryConvert(value, out result);
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Gender result)
        {
            return TryConvert(value, out result);
        }

        /// <summary>
        /// Wraps TryConvert so that text it cannot parse, including null and empty strings, gives
        /// null instead of a default Gender.
        /// </summary>
        public static Gender? ConvertOrNull(string value)
        {
            Gender? result = null;

            Gender gender;
            if (TryConvert(value, out gender))
            {
                result = gender;
            }

            return result;
        }

        /// <summary>
        /// Result is set to Male even when parsing fails, so callers must check the returned flag
        /// rather than the value. Null, empty and unrecognized strings all return false.
        /// </summary>
        public static bool TryConvert(string value, out Gender result)
        {
            var success = false;
            result = Gender.Male;

            if (!String.IsNullOrEmpty(value))
            {
                success = true;
                switch (value.ToUpperInvariant())
                {
                    case "M":
                    case "MALE":
                        result = Gender.Male;
                        break;
                    case "F":
                    case "FEMALE":
                        result = Gender.Female;
                        break;
                    default:
                        success = false;
                        break;
                }
            }

            return success;
        }

        /// <summary>
        /// Always succeeds, and the member name it writes, such as Female, is uppercased and
        /// accepted again by the string overload.
        /// </summary>
        public static bool TryConvert(Gender value, out string result)
        {
            result = value.ToString();
            return true;
        }
    }
}
