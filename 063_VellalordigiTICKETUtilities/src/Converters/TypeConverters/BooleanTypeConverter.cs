using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>
    /// A type converter that will convert Boolean values to and from
    /// String values.
    /// </summary>
    public class BooleanTypeConverter : CustomTypeConverter<Boolean>
    {
        /// <summary>
        /// Tries to convert the specified value to a System.String.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The converted value.</param>
        /// <returns>
        /// True if the conversion succeeded, false otherwise.
        /// </returns>
        public override Boolean TryConvertFrom(ITypeDescriptorContext context,
                                               CultureInfo culture,
                                               Boolean value,
                                               out String result)
        {
            // Gives lower-case "true" or "false".
            result = value.ToString().ToLowerInvariant();
            return true;
        }

        /// <summary>
        /// Tries to convert the specified value from a System.String.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The converted value.</param>
        /// <returns>
        /// True if the conversion succeeded, false otherwise.
        /// </returns>
        public override Boolean TryConvertTo(ITypeDescriptorContext context,
                                             CultureInfo culture,
                                             String value,
                                             out Boolean result)
        {
            Boolean succeeded;

            // Null or empty text fails and sets result to false.
            if (String.IsNullOrEmpty(value))
            {
                result = false;
                succeeded = false;
            }
            else
            {
                // "0" and "1" are checked before the general parser is called.
                switch (value)
                {
                    case "0":
                        result = false;
                        succeeded = true;
                        break;
                    case "1":
                        result = true;
                        succeeded = true;
                        break;
                    default:
                        succeeded = Parse.TryParse(value, out result);
                        break;
                }
            }

            return succeeded;
        }
    }
}
