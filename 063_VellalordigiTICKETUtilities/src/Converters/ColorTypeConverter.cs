namespace Vellalor.digiTICKET.Utilities.Converters
{

    #region Using Directives

    using System;
    using System.Drawing;

    #endregion
    
    /// <summary>A custom type converter for parsing and formatting the Color type.</summary>
    public class ColorTypeConverter : CustomTypeConverter<Color>
    {
        #region Static Fields

        /// <summary>A static instance of this converter class.</summary>
        public static readonly ColorTypeConverter Default = new ColorTypeConverter();

        #endregion

        #region Methods

        /// <summary>
        /// Attempts to convert the string representation of a value to a <see cref="Color"/> 
        /// object and returns a value indicating whether the conversion succeeds.
        /// </summary>
        /// 
        /// <param name="value">
        /// A string containing a value to convert.</param>
        /// 
        /// <param name="result">
        /// An output parameter that receives the converted value.</param>
        /// 
        /// <returns>
        /// Returns <see langword="true" /> if the value of the parameter was successfully 
        /// converted; otherwise, <see langword="false" />.</returns>
        public override bool TryConvertTo(string value, out Color result)
        {
            // Both the empty-string and the failed cases leave this value in place, so callers
            // must read the return flag to tell them apart.
            result = Color.Empty;
            bool parsed;

            if (value == null)
            {
                parsed = false;
            }
            else if (value == string.Empty)
            {
                // An empty string counts as a successful parse to Color.Empty, which mirrors
                // TryConvertFrom writing Color.Empty as an empty string.
                parsed = true;
            }
            else
            {
                KnownColor knownColor;

                // Names are tried before hex and ignore case, so "red" or "RED" resolve to the
                // known colour and never reach the hex parser.
                if (TryGetKnownColor(value, out knownColor))
                {
                    result = Color.FromKnownColor(knownColor);
                    parsed = true;
                }
                else if (TryGetHexColor(value, out result))
                {
                    parsed = true;
                }
                else
                {
                    parsed = false;
                }
            }

            return parsed;
        }

        /// <summary>
        /// Attempts to convert the value of a <see cref="Color"/> to its equivalent
        /// string representation and returns a value indicating whether the conversion 
        /// succeeds.
        /// </summary>
        /// 
        /// <param name="value">
        /// A <see cref="Color"/> object containing to convert.</param>
        /// 
        /// <param name="result">
        /// An output parameter that receives the converted value.</param>
        /// 
        /// <returns>
        /// Returns <see langword="true" /> if the value of the parameter was successfully
        /// converted; otherwise, <see langword="false" />.</returns>
        public override bool TryConvertFrom(Color value, out string result)
        {
            // Color.Empty is checked first so it round-trips to an empty string and is never
            // formatted as hex.
            if (value == Color.Empty)
            {
                result = string.Empty;
            }
            else if (value.IsKnownColor == true)
            {
                // Known colours are written by name, so a value parsed from "Red" is written back
                // as "Red", not as hex.
                result = value.Name;
            }
            else
            {
                // Opaque colours drop the alpha byte and give six hex digits; any other alpha
                // gives eight digits in ARGB order. For example, A=128, R=255, G=0, B=0 becomes
                // four bytes.
                byte[] bytes = 
                    value.A != 255 ?
                    new byte[] { value.A, value.R, value.G, value.B } :
                    new byte[] { value.R, value.G, value.B };

                string hexColor;

                result = HexConverter.Default.TryConvertFrom(bytes, out hexColor) ? 
                    string.Format("#{0}", hexColor) : 
                    null;
            }

            // Success depends only on a non-null result, so a hex conversion failure reports
            // false.
            return result != null;
        }

        private static bool TryGetKnownColor(string value, out KnownColor result)
        {
            // Enum.TryParse also accepts numeric strings, so plain numbers are rejected here and
            // left for the hex parser.
            int number;
            return Enum.TryParse(value, true, out result) && !int.TryParse(value, out number);
        }

        private static bool TryGetHexColor(string value, out Color result)
        {
            result = Color.Empty;
            bool parsed;
            
            // The length is checked before the '#' is removed, so "#12345" passes this check but
            // then fails the switch below with five characters.
            if (value.Length < 6)
            {
                parsed = false;
            }
            else
            {
                if (value[0] == '#')
                {
                    value = value.Substring(1);
                }

                byte[] bytes;

                // Only six (RGB) or eight (ARGB) hex digits are accepted; short forms such as
                // "#FFF" are rejected.
                switch (value.Length)
                {
                    case 6:
                    case 8:

                        if ((HexConverter.Default.TryConvertTo(value, out bytes) == true) &&
                            (bytes != null))
                        {
                            // The byte count decides the layout: three bytes are R,G,B at full
                            // alpha, and four bytes are A,R,G,B with alpha first.
                            switch (bytes.Length)
                            {
                                case 3:                                    
                                    result = Color.FromArgb(bytes[0], bytes[1], bytes[2]);
                                    parsed = true;
                                    break;

                                case 4:
                                    result = Color.FromArgb(bytes[0], bytes[1], bytes[2], bytes[3]);
                                    parsed = true;
                                    break;

                                default:
                                    parsed = false;
                                    break;
                            }
                        }
                        else
                        {
                            parsed = false;
                        }

                        break;

                    default:
                        parsed = false;
                        break;
                }
            }
            
            return parsed;
        }

        #endregion
    }
}
