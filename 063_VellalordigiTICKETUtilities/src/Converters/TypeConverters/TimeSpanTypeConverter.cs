using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Parsing;
namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>
    /// Convert to/from TimeSpan.
    /// </summary>
    public class TimeSpanTypeConverter : CustomTypeConverter<TimeSpan>
    {
        /// <summary>
        /// The minimum length the converted value should be.
        /// </summary>
        private const int MIN_CHAR_LENGTH = 8;
        /// <summary>
        /// Convert a .NET type into an external value.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext
        /// that provides a format context.</param>
        /// <param name="culture">The System.Globalization.CultureInfo to use as the
        /// current culture.</param>
        /// <param name="value">The value to be converted</param>
        /// <param name="result">When this method returns the result of the conversion.</param>
        /// <returns>true if the object was converted; otherwise, false.</returns>
        public override bool TryConvertFrom(ITypeDescriptorContext context,
            CultureInfo culture, TimeSpan value, out string result)
        {
            // Formatting a TimeSpan always succeeds, so this returns true and context and culture
            // play no part.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Convert an external value into a .NET type.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext
        /// that provides a format context.</param>
        /// <param name="culture">The System.Globalization.CultureInfo to use as the
        /// current culture.</param>
        /// <param name="value">The value to be converted</param>
        /// <param name="result">When this method returns the result of the conversion
        /// or TimeSpan.Zero.</param>
        /// <returns>true if the object was converted; otherwise, false.</returns>
        public override bool TryConvertTo(ITypeDescriptorContext context,
            CultureInfo culture, String value, out TimeSpan result)
        {
            // Context and culture are ignored; the text goes through the same length check and
            // shared parser as TryParse.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Parse a string value and return a .NET type.
        /// </summary>
        /// <param name="value">String value to be parsed</param>
        /// <returns>New .NET type</returns>
        public static TimeSpan Parse(string value)
        {
            TimeSpan result;
            // A failed parse becomes a FormatException that carries the rejected text, so callers
            // that want no exception should use TryParse.
            if (!TryParse(value, out result))
            {
                throw new FormatException(String.Format(CultureInfo.InvariantCulture,
                    "Unable to parse '{0}' into a {1}", value,
                    typeof(TimeSpan).Name));
            }
            return result;
        }

        /// <summary>
        /// Return a string representation of the value.
        /// </summary>
        /// <param name="value">The value to be converted</param>
        /// <returns>The string representation.</returns>
        public static string Parse(TimeSpan value)
        {
            string result;
            // The string TryParse always returns true, so this throw is never reached by the shown
            // code.
            if (!TryParse(value, out result))
            {
                throw new FormatException(String.Format(CultureInfo.InvariantCulture,
                    "Unable to parse '{0}' into a {1}", value,
                    typeof(string).Name));
            }
            return result;
        }

        /// <summary>
        /// Parse a string value into a TimeSpan.
        /// </summary>
        /// <param name="value">String value to be parsed</param>
        /// <param name="result">When this method returns the result that was parsed.</param>
        /// <returns>true if the object was converted; otherwise, false.</returns>
        public static bool TryParse(string value, out TimeSpan result)
        {
            // Null text or text shorter than eight characters is rejected before the parser is
            // called and yields TimeSpan.Zero, so "1:00:00" (seven characters) fails while
            // "01:00:00" goes on to the parser.
            if (value == null || value.Length < MIN_CHAR_LENGTH)
            {
                result = TimeSpan.Zero;
                return false;
            }
            // The namespace prefix is needed because the static method named Parse in this class
            // would otherwise hide the Parsing class.
            return Parsing.Parse.TryParse(value, out result);
        }

        /// <summary>
        /// Return a string representation of the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="result">When this method returns the string
        /// representation.</param>
        /// <returns>true if the object was converted; otherwise, false.</returns>
        public static bool TryParse(TimeSpan value, out string result)
        {
            // TimeSpan.ToString uses the invariant constant format, for example "01:30:00" or
            // "1.02:03:04", and never pads to eight characters, so short spans such as "00:00:05"
            // still pass the length check above.
            result = value.ToString();
            return true;
        }
    }
}
