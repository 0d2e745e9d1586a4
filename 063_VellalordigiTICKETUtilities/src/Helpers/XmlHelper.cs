using System;

namespace Vellalor.digiTICKET.Utilities.Helpers
{
    /// <summary>
    /// Various assistent methods for XML oriented code.
    /// </summary>
    public static class XmlHelper
    {
        #region Public Methods

        /// <summary>
        /// Validates the given character depending on whether it would be accepted as an XML character- or not.
        /// </summary>
        /// <param name="value">The character to be evaluated.</param>
        /// <returns><b>True</b> if it is a valid XML character, otherwise <b>false</b>.</returns>
        /// <remarks>See: http://www.w3.org/TR/REC-xml/#NT-Char </remarks>
        public static bool IsValid(char value)
        {
            // Tab, line feed and carriage return are the only control characters accepted; other
            // values below 0x20, the surrogate range and 0xFFFE and 0xFFFF are rejected.
            if (value == 0x09
            || value == 0x0A
            || value == 0x0D
            || (value >= 0x20 && value <= 0xD7FF)
            || (value >= 0xE000 && value <= 0xFFFD)
            || (value >= 0x10000 && value <= 0x10FFFF))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Validates the given character depending on whether it would be accepted as an XML node name's start- or not.
        /// </summary>
        /// <param name="value">The character to be evaluated.</param>
        /// <returns><b>True</b> if it is a valid XML node name character, otherwise <b>false</b>.</returns>
        /// <remarks>See: http://www.w3.org/TR/REC-xml/#NT-Char </remarks>
        public static bool IsValidNameStart(char value)
        {
            // Char.IsLetter is checked first, so any letter passes even outside the listed ranges;
            // the ranges leave out 0xD7 and 0xF7, the multiplication and division signs.
            if (Char.IsLetter(value)
            || value == '_'
            || (value >= 0xC0 && value <= 0xD6) || (value >= 0xD8 && value <= 0xF6) || (value >= 0xF8 && value <= 0x2FF)
            || (value >= 0x370 && value <= 0x37D)
            || (value >= 0x37F && value <= 0x1FFF)
            || (value >= 0x200C && value <= 0x200D)
            || (value >= 0x2070 && value <= 0x218F)
            || (value >= 0x2C00 && value <= 0x2FEF)
            || (value >= 0x3001 && value <= 0xD7FF)
            || (value >= 0xF900 && value <= 0xFDCF) || (value >= 0xFDF0 && value <= 0xFFFD)
            || (value >= 0x10000 && value <= 0xEFFFF))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates the given character depending on whether it would be accepted as an XML node name's non-start- or not.
        /// </summary>
        /// <param name="value">The character to be evaluated.</param>
        /// <returns><b>True</b> if it is a valid XML node name non-start character, otherwise <b>false</b>.</returns>
        /// <remarks>See: http://www.w3.org/TR/REC-xml/#NT-Char </remarks>
        public static bool IsValidNameNonStart(char value)
        {
            // Every valid start character is also a valid name character; digits, hyphen, period,
            // middle dot and combining marks are allowed only after the first position.
            if (IsValidNameStart(value)
            || value == '-'
            || value == '.'
            || Char.IsDigit(value)
            || value == 0xB7
            || (value >= 0x300 && value <= 0x36F)
            || (value >= 0x203F && value <= 0x2040))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
