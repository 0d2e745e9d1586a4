/*
 * Converts between text and EyeColor. Matching ignores case and accepts full colour names and
 * short codes. An enum value goes back to text as its member name. ConvertOrNull and the
 * type-converter overrides all route to the two static TryConvert methods.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.Person
{
    public class EyeColorConverter : CustomTypeConverter<EyeColor>
    {
        /// <summary>
        /// TryConvertFrom maps an EyeColor to text and TryConvertTo maps text to an EyeColor, each
        /// through the matching static TryConvert.
        /// </summary>
        public override bool TryConvertFrom([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, EyeColor value, [CanBeNull] out string result) { return TryConvert(value, out result); }
        public override bool TryConvertTo([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, string value, [CanBeNull] out EyeColor result) { return TryConvert(value, out result); }

        /// <summary>
        /// Returns null for null, empty or unrecognized text instead of the Black placeholder that
        /// TryConvert leaves in its out value.
        /// </summary>
        public static EyeColor? ConvertOrNull(string value)
        {
            EyeColor? result = null;
            EyeColor r;
            if (TryConvert(value, out r))
            {
                result = r;
            }
            return result;
        }

        /// <summary>
        /// Null or empty text returns false without any matching. The text is neither trimmed nor
        /// stripped of punctuation, so "brn" matches but "Brn." and " brown" do not. On failure
        /// result stays Black, so callers must check the return value.
        /// </summary>
        public static bool TryConvert(string value, out EyeColor result)
        {
            var success = false;
            result = EyeColor.Black;
            if (!string.IsNullOrEmpty(value))
            {
                success = true;
                switch (value.ToUpperInvariant())
                {
                    case "BLACK":
                    case "BLK":
                    case "BLA":
                        result = EyeColor.Black;
                        break;
                    case "BLUE":
                    case "BLU":
                        result = EyeColor.Blue;
                        break;
                    case "BROWN":
                    case "BRO":
                    case "BRN":
                        result = EyeColor.Brown;
                        break;
                    case "GRAY":
                    case "GRY":
                    case "GRA":
                        result = EyeColor.Gray;
                        break;
                    case "GREEN":
                    case "GRN":
                    case "GRE":
                        result = EyeColor.Green;
                        break;
                    case "HAZEL":
                    case "HAZ":
                    case "HZL":
                        result = EyeColor.Hazel;
                        break;
                    case "MAROON":
                    case "MAR":
                        result = EyeColor.Maroon;
                        break;
                    case "PINK":
                    case "PNK":
                    case "PIN":
                        result = EyeColor.Pink;
                        break;

                    // Multicoloured and dichromatic spellings all map to the single Dichromatic
                    // value.
                    case "MULTICOLORED":
                    case "DICHROMATIC":
                    case "DIC":
                    case "MUL":
                    case "MULTI":
                        result = EyeColor.Dichromatic;
                        break;
                    default:
                        success = false;
                        break;
                }
            }
            return success;
        }

        /// <summary>
        /// Always succeeds; the text is the enum member name, such as "Hazel".
        /// </summary>
        public static bool TryConvert(EyeColor value, [CanBeNull] out string result)
        {
            result = value.ToString();
            return true;
        }

    }
}
