using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>Converts an int to and from string</summary>
    public class Int32TypeConverter : CustomTypeConverter<Int32>
    {
        #region Methods (4)

        // Public Methods (4) 

        /// <summary>Converts an instance of <see cref="int"/> into a string</summary>
        /// <param name="context">Context for the conversion</param>
        /// <param name="culture">Culture of the <paramref name="value"/></param>
        /// <param name="value">Value to convert from</param>
        /// <param name="result">Where result should be written to</param>
        /// <returns><b>true</b> if the conversion was successful, <b>false</b> otherwise</returns>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Int32 value, out string result)
        {
            // Context and culture are ignored; output is always invariant culture.
            return Int32TypeConverter.TryParse(value, out result);
        }
        
        /// <summary>Converts a string into an instance of <see cref="int"/></summary>
        /// <param name="context">Context for the conversion</param>
        /// <param name="culture">Culture of the <paramref name="value"/></param>
        /// <param name="value">Value to convert from</param>
        /// <param name="result">Where result should be written to</param>
        /// <returns><b>true</b> if the conversion was successful, <b>false</b> otherwise</returns>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Int32 result)
        {
            // The culture passed in is ignored; parsing goes through the shared TryParse.
            return Int32TypeConverter.TryParse(value, out result);
        }
        
        /// <summary>Parses <paramref name="value"/> or throws a <see cref="FormatException"/></summary>
        /// <param name="value">Value to parse</param>
        public static Int32 Parse(String value)
        {
            Int32 result;
            // The message is built with the invariant culture so it does not vary with the
            // thread's culture.
            if (!TryParse(value, out result)) throw new FormatException(String.Format(CultureInfo.InvariantCulture, @"Unable to parse '{0}' into a {1}", value, typeof(int).Name));
            return result;
        }
        
        /// <summary>Parses <paramref name="value"/> or throws a <see cref="FormatException"/></summary>
        /// <param name="value">Value to parse</param>
        public static String Parse(Int32 value)
        {
            String result;
            // TryParse for an int never fails, so this throw is never reached.
            if (!TryParse(value, out result)) throw new FormatException(String.Format(CultureInfo.InvariantCulture, @"Unable to parse '{0}' into a {1}", value, typeof(string).Name));
            return result;
        }
        
        /// <summary>Attempts to parse <paramref name="value"/></summary>
        /// <param name="value">Value to parse</param>
        public static Boolean TryParse(String value, out int result)
        {
            Boolean success;
            // Null and empty both fail up front and give 0, without calling the shared parser.
            if (String.IsNullOrEmpty(value))
            {
                result = default(int);
                success = false;
            }
            else
            {
                // Parsing rules are those of Parsing.Parse.TryParse, not of Int32.TryParse.
                success = Parsing.Parse.TryParse(value, out result);
            }
            return success;
        }
        
        /// <summary>Attempts to parse <paramref name="value"/></summary>
        /// <param name="value">Value to parse</param>
        public static Boolean TryParse(Int32 value, out string result)
        {
            // Invariant culture keeps the text free of culture-specific signs, so it parses back
            // the same everywhere.
            result = value.ToString(CultureInfo.InvariantCulture);
            return true;
        }
        
        #endregion Methods

    }

}
