namespace System
{
    /// <summary>Represents a double-precision floating-point number.</summary>
    public class DoubleCF
    {
        /// <summary>
        /// Protected internal constructor: the type serves only as a holder for static members, and
        /// doubleCF can still derive from it.
        /// </summary>
        protected internal DoubleCF()
        {
        }

        /// <summary>Converts the string representation of a number to its double-precision floating point number equivalent.</summary>
        /// <returns> true if value was converted successfully; otherwise, false.</returns>
        /// <param name="result">When this method returns, contains the double-precision floating point number equivalent to the numeric value or symbol contained in value, if the conversion succeeded, or zero if the conversion failed. The conversion fails if the value parameter is null, is not in a valid format, represents a number less than <see cref="System.Double.MinValue"/> or greater than <see cref="System.Double.MaxValue"/>. This parameter is passed uninitialized.</param>
        /// <param name="value">A string that represents the number to convert.</param>
        /// <filterpriority>1</filterpriority>
        public static bool TryParse( string value, out double result )
        {
            // Parsing is left wholly to NumberParser, which decides the default style and culture.
            return NumberParser.TryParse( value, out result );
        }

        /// <summary>Converts the string representation of a number in a specified style and culture-specific format to its double-precision floating-point number equivalent.</summary>
        /// <returns> true if the value parameter was converted successfully; otherwise, false.</returns>
        /// <param name="value">A string that represents the number to convert.</param>
        /// <param name="numberStyles">A bitwise combination of enumeration values that indicates the permitted format of value. A typical value to specify is <see cref="System.Globalization.NumberStyles.Float"/> combined with <see cref="System.Globalization.NumberStyles.AllowThousands"/>.</param>
        /// <param name="provider">A object that supplies culture-specific information about the format of value.</param>
        /// <param name="result">When this method returns, contains the double-precision floating point number equivalent to the numeric value or symbol contained in value, if the conversion succeeded, or zero if the conversion failed. The conversion fails if the value parameter is null, is not in a format compliant with numberStyles, or represents a number less than <see cref="System.Double.MinValue"/> or greater than <see cref="System.Double.MaxValue"/>. This parameter is passed uninitialized; any value originally supplied in result will be overwritten.</param>
        /// <filterpriority>1</filterpriority>
        public static bool TryParse( string value, System.Globalization.NumberStyles numberStyles, IFormatProvider provider, out double result )
        {
            // Same delegation, with the caller's style and provider passed through unchanged.
            return NumberParser.TryParse( value, numberStyles, provider, out result );
        }
    }
}
