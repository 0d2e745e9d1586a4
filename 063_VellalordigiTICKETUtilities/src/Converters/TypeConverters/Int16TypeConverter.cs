/*
 * Converts between Int16 and text. Formatting uses the invariant culture and always succeeds.
 * Parsing rejects null or empty text and otherwise uses the project's Parse.TryParse. The throwing
 * Parse overloads wrap the Try forms and throw FormatException on failure. The converter's context
 * and culture arguments are ignored.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    public class Int16TypeConverter : CustomTypeConverter<Int16>
    {
        #region CustomTypeConverter<Int16> Members
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Int16 value, out string result)
        {
            return TryParse(value, out result);
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Int16 result)
        {
            return TryParse(value, out result);
        }
        #endregion

        /// <summary>
        /// Throws FormatException naming the input and the target type when TryParse returns false.
        /// </summary>
        public static Int16 Parse(string value)
        {
            Int16 result;
            if (!TryParse(value, out result))
            {
                throw new FormatException(string.Format( CultureInfo.InvariantCulture, "Unable to parse '{0}' into a {1}", value, typeof(Int16).Name ));
            }
            return result;
        }
        public static string Parse(Int16 value)
        {
            string result;
            if (!TryParse(value, out result))
            {
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}' into a {1}", value, typeof(string).Name));
            }
            return result;
        }
        public static bool TryParse(string value, out Int16 result)
        {
            bool success;
            // Null or empty text fails with result 0 without calling the parser.
            if (string.IsNullOrEmpty(value))
            {
                result = 0;
                success = false;
            }
            else
            {
                success = Vellalor.digiTICKET.Utilities.Parsing.Parse.TryParse(value, out result);
            }
            return success;
        }
        public static bool TryParse(Int16 value, out string result)
        {
            // The invariant culture makes output such as "-5" the same whatever the current
            // culture is.
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }
    }
}
