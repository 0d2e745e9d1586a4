/*
 * Converts a Point to and from text of the form "X<sep> Y", where sep is the culture's list
 * separator and each coordinate passes through an Int32TypeConverter. A null culture means the
 * current culture in both directions.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    internal class PointTypeConverter : CustomTypeConverter<Point>
    {
        private TypeConverter _NumTypeConverter = new Int32TypeConverter();

        #region CustomTypeConverter<Point> Members
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Point value, out string result)
        {
            culture = culture ?? CultureInfo.CurrentCulture;
            // The separator is written with a trailing space, e.g. "3, 4" in an en-US culture.
            // When reading, the space stays on the second part and is passed to the number
            // converter as it is.
            var separator = culture.TextInfo.ListSeparator + " ";
            var values = new string[]
            {
                _NumTypeConverter.ConvertToString( context, culture, value.X ),
                _NumTypeConverter.ConvertToString( context, culture, value.Y )
            };
            result = string.Join(separator, values);
            return true;
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Point result)
        {
            var success = false;
            result = default(Point);
            if (value != null)
            {
                value = value.Trim();
                if (value.Length > 0)
                {
                    culture = culture ?? CultureInfo.CurrentCulture;
                    // Only the first character of the list separator is used to split. Text with
                    // more or fewer than two parts, such as "1,2,3", fails.
                    var separator = culture.TextInfo.ListSeparator[0];
                    var values = value.Split(separator);
                    if (values.Length == 2)
                    {
                        // A null from the number converter becomes 0 for that coordinate.
                        result = new Point(
                            (int?)_NumTypeConverter.ConvertFromString(context, culture, values[0]) ?? 0,
                            (int?)_NumTypeConverter.ConvertFromString(context, culture, values[1]) ?? 0);
                        success = true;
                    }
                }
                
            }
            return success;
        }
        #endregion
    }
}
