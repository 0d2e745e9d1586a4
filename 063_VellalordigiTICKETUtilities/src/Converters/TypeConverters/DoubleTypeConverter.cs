using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>Converts a double to and from string</summary>
    public class DoubleTypeConverter : CustomTypeConverter<double>
    {
        #region Methods (4)

        // Public Methods (4) 

        /// <summary>Converts an instance of <see cref="double"/> into a string</summary>
        /// <param name="context">Context for the conversion</param>
        /// <param name="culture">Culture of the <paramref name="value"/></param>
        /// <param name="value">Value to convert from</param>
        /// <param name="result">Where result should be written to</param>
        /// <returns><b>true</b> if the conversion was successful, <b>false</b> otherwise</returns>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, double value, out string result)
        {
            // Context and culture are ignored; output is always invariant round-trip text.
            return TryParse(value, out result);
        }
        
        /// <summary>Converts a string into an instance of <see cref="double"/></summary>
        /// <param name="context">Context for the conversion</param>
        /// <param name="culture">Culture of the <paramref name="value"/></param>
        /// <param name="value">Value to convert from</param>
        /// <param name="result">Where result should be written to</param>
        /// <returns><b>true</b> if the conversion was successful, <b>false</b> otherwise</returns>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out double result)
        {
            // The culture passed in is ignored; parsing goes through the shared TryParse.
            return TryParse(value, out result);
        }
        
        /// <summary>Parses <paramref name="value"/> or throws a <see cref="FormatException"/></summary>
        /// <param name="value">Value to parse</param>
        public static double Parse(String value)
        {
            double result;
            // The message is built with the invariant culture so it does not vary with the
            // thread's culture.
            if (!TryParse(value, out result)) throw new FormatException(String.Format(CultureInfo.InvariantCulture, @"Unable to parse '{0}' into a {1}", value, typeof(double).Name));
            return result;
        }
        
        /// <summary>Parses <paramref name="value"/> or throws a <see cref="FormatException"/></summary>
        /// <param name="value">Value to parse</param>
        public static String Parse(double value)
        {
            String result;
            // TryParse for a double never fails, so this throw is never reached.
            if (!TryParse(value, out result)) throw new FormatException(String.Format(CultureInfo.InvariantCulture, @"Unable to parse '{0}' into a {1}", value, typeof(string).Name));
            return result;
        }
        
        /// <summary>Attempts to parse <paramref name="value"/></summary>
        /// <param name="value">Value to parse</param>
        public static Boolean TryParse(String value, out double result)
        {
            Boolean success;
            // Null and empty both fail up front and give 0.0, without calling the shared parser.
            if (String.IsNullOrEmpty(value))
            {
                result = default(double);
                success = false;
            }
            else
            {
                // Read with the invariant culture, the culture the text is written with.
                success = Double.TryParse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result);
            }
            return success;
        }
        
        /// <summary>Attempts to parse <paramref name="value"/></summary>
        /// <param name="value">Value to parse</param>
        public static Boolean TryParse(double value, out string result)
        {
            // The "r" round-trip format writes enough digits that the text parses back to the same
            // double, and invariant culture always uses '.' as the decimal point.
            result = value.ToString(@"r", CultureInfo.InvariantCulture);
            return true;
        }
        
        #endregion Methods

    }

}
