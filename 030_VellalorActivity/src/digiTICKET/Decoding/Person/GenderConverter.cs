/*
 * Converts between text and Gender, accepting "M", "F", "MALE" or "FEMALE" in any letter case and
 * writing the enum back as its member name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.Activity.digiTICKET.Decoding.Person
{
    public class GenderConverter : CustomTypeConverter<Gender>
    {
        /// <summary>
        /// TryConvertFrom maps a Gender to text and TryConvertTo maps text to a Gender.
        /// </summary>
        public override bool TryConvertFrom([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, Gender value, [CanBeNull] out string result) { return TryConvert(value, out result); }
        public override bool TryConvertTo([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, string value, [CanBeNull] out Gender result) { return TryConvert(value, out result); }

        /// <summary>
        /// Returns null for anything TryConvert rejects, so unknown text is not read as Male.
        /// </summary>
        public static Gender? ConvertOrNull(string value)
        {
            Gender? result = null;
            Gender r;
            if (TryConvert(value, out r))
            {
                result = r;
            }
            return result;
        }

        /// <summary>
        /// Null or empty text and any other spelling return false with result left at Male. "m" and
        /// "Female" succeed; "Man" and " M" fail because the text is not trimmed.
        /// </summary>
        public static bool TryConvert(string value, out Gender result)
        {
            var success = false;
            result = Gender.Male;
            if (!string.IsNullOrEmpty(value))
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
        /// Always succeeds and produces the member name, such as "Female".
        /// </summary>
        public static bool TryConvert(Gender value, [CanBeNull] out string result)
        {
            result = value.ToString();
            return true;
        }
    }
}
