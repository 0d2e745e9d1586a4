/*
 * Supplies the Int16-specific overrides of BaseNumberConverter: parsing by culture, by number
 * format or by radix, and formatting with the general "G" format.
 */
namespace System.ComponentModel {

    public class Int16Converter : BaseNumberConverter {

        internal override Type TargetType {
            get {
                return typeof(Int16);
            }
        }

        internal override object FromString(string value, System.Globalization.CultureInfo culture) {
            // The culture argument is not passed on; Int16.Parse(string) uses the current culture.
            return Int16.Parse(value);
        }

        internal override object FromString(string value, System.Globalization.NumberFormatInfo formatInfo) {
            return Int16.Parse(value, System.Globalization.NumberStyles.Integer, formatInfo);
        }

        internal override object FromString(string value, int radix) {
            // Convert.ToInt16 with a radix accepts bases 2, 8, 10 and 16.
            return Convert.ToInt16(value, radix);
        }

        internal override string ToString(object value, System.Globalization.NumberFormatInfo formatInfo) {
            return ((Int16)value).ToString("G", formatInfo);
        }
    }
}
