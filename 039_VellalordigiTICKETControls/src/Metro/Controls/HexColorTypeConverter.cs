/*
 * Converts between Color and hex strings. ConvertFrom accepts "#RRGGBB" or "#AARRGGBB". ConvertTo
 * writes the short form for fully opaque colors and the alpha-first form otherwise, so both forms
 * round-trip. Any other input type or target type throws the standard TypeConverter exceptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Vellalor.digiTICKET.Controls.Metro.Controls {
    public class HexColorTypeConverter : TypeConverter {
        private static TypeConverter _Default = new HexColorTypeConverter();

        public static TypeConverter Default { get { return _Default; } }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            string stringValue = value as string;
            if(stringValue == null) throw GetConvertFromException(value);
            stringValue = stringValue.Trim();
            int[] components;
            // Only 7 or 9 characters after trimming are accepted, giving (7-1)/2 = 3 or (9-1)/2 =
            // 4 two-digit pairs. For example, "#80FF0000" yields A=128, R=255, G=0, B=0.
            switch(stringValue.Length) {
            case 7:
            case 9:
                if(stringValue[0] != '#') throw GetConvertFromException(value);
                components = new int[(stringValue.Length - 1) / 2];
                for(int i = 0; i < components.Length; i++)
                    if(!Int32.TryParse(stringValue.Substring(i * 2 + 1, 2), NumberStyles.AllowHexSpecifier | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, null, out components[i])) throw GetConvertFromException(value);
                return components.Length == 4 ? Color.FromArgb(components[0], components[1], components[2], components[3]) : Color.FromArgb(components[0], components[1], components[2]);
            default:
                throw GetConvertFromException(value);
            }
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if(destinationType != typeof(string)) throw GetConvertToException(value, destinationType);
            if(!(value is Color)) throw GetConvertToException(value, destinationType);
            Color color = (Color)value;
            // Alpha 255 drops the alpha pair, so pure red gives "#FF0000", while the same red with
            // A=128 gives "#80FF0000".
            return color.A == 255 ? String.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B) : String.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);
        }
    }
}
