using System;
using System.Globalization;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>
    /// Converts floats to and from invariant-culture text, ignoring the culture passed in.
    /// </summary>
    public class FloatTypeConverter : CustomTypeConverter<float>
    {
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, float value, out string result)
        {
            return TryParse(value, out result);
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out float result)
        {
            return TryParse(value, out result);
        }

        /// <summary>
        /// Parses the specified value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        public static new float Parse(string value)
        {
            float result;
            if (!TryParse(value, out result))
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}' into a {1}", value, typeof(float).Name));
            return result;
        }

        /// <summary>
        /// Parses the specified value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        public static string Parse(float value)
        {
            string result;
            if (!TryParse(value, out result))
                throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}' into a {1}", value, typeof(string).Name));
            return result;
        }

        /// <summary>
        /// Tries to parse the specified value without throwing an exception.
        /// </summary>
        /// <param name="value">The value to try to parse.</param>
        /// <param name="result">The parsed value, if the parse operation succeed; otherwise its default value.</param>
        /// <returns>
        /// true if the value was parsed successfully, false otherwise.
        /// </returns>
        public static bool TryParse(string value, out float result)
        {
            bool flag;
            // Null or empty text fails with zero and never reaches the shared parser.
            if (string.IsNullOrEmpty(value))
            {
                result = 0f;
                flag = false;
            }
            else
            {
                // Read with the invariant culture, the culture the text is written with.
                flag = float.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
            }
            return flag;
        }

        /// <summary>
        /// Tries to parse the specified value without throwing an exception.
        /// </summary>
        /// <param name="value">The value to try to parse.</param>
        /// <param name="result">The parsed value, if the parse operation succeed; otherwise its default value.</param>
        /// <returns>
        /// true if the value was parsed successfully, false otherwise.
        /// </returns>
        public static bool TryParse(float value, out string result)
        {
            // "r" requests round-trip formatting. The invariant culture fixes '.' as the decimal
            // point whatever the caller's culture is.
            result = value.ToString("r", CultureInfo.InvariantCulture);
            return true;
        }
    }
}
