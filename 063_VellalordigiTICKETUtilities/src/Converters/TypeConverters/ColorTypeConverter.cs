/*
 * Converts Color to and from text. Color.Empty becomes an empty string, a known colour becomes its
 * name, and any other colour becomes "#" plus hex bytes: RGB, or ARGB when alpha is not 255.
 * Parsing reverses this: null fails, empty text gives Color.Empty, a known colour name is tried
 * before hex, and hex is accepted with or without "#" as 6 or 8 digits. Hex encoding and decoding
 * are done by BinaryHexTypeConverter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    public class ColorTypeConverter : CustomTypeConverter<Color>
    {
        /// <summary>
        /// Shared instance exposed through Default.
        /// </summary>
        private static ColorTypeConverter _Default = new ColorTypeConverter();

        public static ColorTypeConverter Default { get { return  _Default; } }

        #region CustomTypeConverter<Color> Members
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Color value, out string result)
        {
            // Empty is written as empty text, which TryConvertTo reads back as Color.Empty.
            if (value == Color.Empty)
            {
                result = string.Empty;
                return true;
            }

            // A known colour keeps its name, e.g. Color.Red gives "Red", which TryGetKnownColor
            // turns back into FromKnownColor.
            if (value.IsKnownColor)
            {
                result = value.Name;
                return true;
            }
            // Alpha is written only when the colour is not opaque: opaque (255,0,128) gives 3
            // bytes "#FF0080", while alpha 128 gives 4 bytes with A first. These match the 3- and
            // 4-byte cases in TryGetHexColor.
            var bytesArray = value.A != 255
                ? new [] { value.A, value.R, value.G, value.B }
                : new [] { value.R, value.G, value.B };

            string hex;
            result = BinaryHexTypeConverter.TryParse(bytesArray, out hex)
                ? string.Format(CultureInfo.InvariantCulture, "#{0}", hex) : null;
            return result != null;
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out Color result)
        {
            result = Color.Empty;
            if ( value == null ) return false;
            // Empty text succeeds with Color.Empty, the counterpart of the Empty case when
            // writing.
            if (value == string.Empty) return true;
            KnownColor knownColor;
            if (TryGetKnownColor(value, out knownColor))
            {
                result = Color.FromKnownColor(knownColor);
                return true;
            }
            if (TryGetHexColor(value, out result))
            {
                return true;
            }
            
            return false;
        }
        #endregion

        private static bool TryGetKnownColor(string value, out KnownColor result)
        {
            // Known colour names are matched ignoring case; purely numeric text is not a colour name.
            result = default(KnownColor);
            int number;
            // Enum.TryParse also accepts numeric text such as "12" as an enum value, so numbers
            // are rejected first to keep them from becoming arbitrary KnownColor values.
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) return false;
            return Enum.TryParse( value, true, out result );
        }
        private static bool TryGetHexColor(string value, out Color result)
        {
            result = Color.Empty;
            // The length is checked before the "#" is removed, so "#12345" passes this check but
            // has 5 digits left and fails at the switch.
            if (value.Length < 6) return false;
            if (value[0] == '#') value = value.Substring(1);
            switch (value.Length)
            {
                case 6:
                case 8:
                    byte[] bytes;
                    // 6 digits give 3 bytes read as opaque R,G,B; 8 digits give 4 bytes read as
                    // A,R,G,B, so "80FF0000" is red with alpha 128.
                    if (BinaryHexTypeConverter.TryParse(value, out bytes) && bytes != null)
                    {
                        switch (bytes.Length)
                        {
                            case 3:
                                result = Color.FromArgb(bytes[0], bytes[1], bytes[2]);
                                return true;
                            case 4:
                                result = Color.FromArgb(bytes[0], bytes[1], bytes[2], bytes[3]);
                                return true;
                            default: return false;
                        }
                    }
                    return false;
                default: return false;
            }
        }
    }
}
