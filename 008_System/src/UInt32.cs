using System;
using System.Globalization;

namespace System
{
    /// <summary>Represents a 32-bit unsigned integer.</summary>
    public class UInt32CF
    {
        /// <summary>
        /// A protected internal constructor lets uintCF derive from this type while outside code
        /// cannot create it directly.
        /// </summary>
        protected internal UInt32CF()
        {
        }

        /// <overloads>
        ///     <summary>
        ///     Converts the string representation of a number to its 32-bit 
        ///     unsigned integer equivalent.
        ///     </summary>
        /// </overloads>
        ///
        /// <summary>
        /// Converts the string representation of a number to its 32-bit unsigned
        /// integer equivalent using default parsing.
        /// </summary>
        /// <param name="value">
        /// A string containing a number to convert.
        /// </param>
        /// <param name="result">
        /// When this method returns, contains the 32-bit unsigned integer
        /// value equivalent to the number contained in value, if the conversion
        /// succeeded, or zero if the conversion failed.
        /// </param>
        /// <returns>
        /// true if s was converted successfully; otherwise, false.
        /// </returns>
        public static bool TryParse(string value, out UInt32 result)
        {
            // Success, failure and the zero result on failure follow NumberParser.TryParse; this
            // type adds no checks of its own.
            return NumberParser.TryParse(value, out result);
        }

        /// <summary>
        /// Converts the string representation of a number in a specified style
        /// and culture-specific format to its 32-bit unsigned integer
        /// equivalent.
        /// </summary>
        /// <param name="value">
        /// A string containing a number to convert.
        /// </param>
        /// <param name="numberStyles">
        /// A bitwise combination of enumeration values that indicates the
        /// permitted format of value. A typical value to specify is
        /// NumberStyles.Integer.
        /// </param>
        /// <param name="provider">
        /// An object that supplies culture-specific formatting information
        /// about value.
        /// </param>
        /// <param name="result">
        /// When this method returns, contains the 32-bit unsigned integer
        /// value equivalent to the number contained in value, if the conversion
        /// succeeded, or zero if the conversion failed.
        /// </param>
        /// <returns>
        /// true if s was converted successfully; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentException">
        /// numberStyles contains an invalid value.
        /// </exception>
        public static bool TryParse(string value, NumberStyles numberStyles,
                                    IFormatProvider provider, out UInt32 result)
        {
            // Style and provider pass through unchanged, so the ArgumentException for an invalid
            // style comes from NumberParser.
            return NumberParser.TryParse(value, numberStyles,
                                         provider, out result);
        }
    }

    /// <summary>
    /// This type only adds a public constructor; parsing is inherited unchanged.
    /// </summary>
    public class uintCF : UInt32CF
    {
        #region Constructors
        /// <summary>
        /// A public constructor, unlike the base, so this type can be created anywhere.
        /// </summary>
        public uintCF() { }
        #endregion
    }
}
