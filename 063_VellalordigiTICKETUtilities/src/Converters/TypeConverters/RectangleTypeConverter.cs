/*
 * Converts a Rectangle to and from text that lists X, Y, Width and Height. Each number is
 * formatted by an Int32 converter, and the numbers are separated by the culture's list separator.
 * A null culture falls back to the current culture in both directions.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Drawing;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    internal class RectangleTypeConverter : CustomTypeConverter<Rectangle>
    {
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Rectangle value, out string result)
        {
            culture = culture ?? CultureInfo.CurrentCulture;
            // A space follows the separator, so with "," as separator the output is "1, 2, 3, 4".
            string separator = culture.TextInfo.ListSeparator + " ";
            string[] values = new string[]
            {
                _NumTypeConverter.ConvertToString(context, culture, value.X),
                _NumTypeConverter.ConvertToString(context, culture, value.Y),
                _NumTypeConverter.ConvertToString(context, culture, value.Width),
                _NumTypeConverter.ConvertToString(context, culture, value.Height),
            };
            result = string.Join(separator, values);
            return (true);
        }

        /// <summary>
        /// Returns false with an empty Rectangle when the input is null, blank or has the wrong
        /// number of parts.
        /// </summary>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Rectangle result)
        {
            bool flag = false;
            result = default(Rectangle);
            if (value != null)
            {
                value = value.Trim();
                if (value.Length > 0)
                {
                    culture = culture ?? CultureInfo.CurrentCulture;
                    // Splits on the first char of the separator only. "1, 2, 3, 4" gives four
                    // pieces, each starting just after a comma.
                    char ch = culture.TextInfo.ListSeparator[0];
                    string[] textArray = value.Split(new char[] { ch });
                    // Any count other than four, such as "1, 2, 3", leaves the result empty and
                    // returns false.
                    if (textArray.Length == 4)
                    {
                        // If the number converter returns null for a field, that field becomes 0.
                        result = new Rectangle(
                            (int)(_NumTypeConverter.ConvertFromString(context, culture, textArray[0]) ?? 0),
                            (int)(_NumTypeConverter.ConvertFromString(context, culture, textArray[1]) ?? 0),
                            (int)(_NumTypeConverter.ConvertFromString(context, culture, textArray[2]) ?? 0),
                            (int)(_NumTypeConverter.ConvertFromString(context, culture, textArray[3]) ?? 0));
                        flag = true;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Each instance holds its own Int32 converter, used for all four fields.
        /// </summary>
        private TypeConverter _NumTypeConverter = new Int32TypeConverter();
    }
}
