/*
 * Converts between text and HairColor. Text is first reduced to its letters and upper-cased, then
 * matched against full colour names and short codes. An enum value is written back as its member
 * name. ConvertOrNull and the type-converter overrides route through the two static TryConvert
 * methods.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.Activity.digiTICKET.Decoding.Person
{
    public class HairColorConverter : CustomTypeConverter<HairColor>
    {
        /// <summary>
        /// TryConvertFrom maps a HairColor to text and TryConvertTo maps text to a HairColor.
        /// </summary>
        public override bool TryConvertFrom([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, HairColor value, [CanBeNull] out string result) { return TryConvert(value, out result); }
        public override bool TryConvertTo([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, string value, [CanBeNull] out HairColor result) { return TryConvert(value, out result); }

        /// <summary>
        /// Returns null for text TryConvert rejects, so a failure is not mistaken for Bald.
        /// </summary>
        public static HairColor? ConvertOrNull(string value)
        {
            HairColor? result = null;
            HairColor r;
            if (TryConvert(value, out r))
            {
                result = r;
            }
            return result;
        }

        /// <summary>
        /// Keeps only characters that char.IsLetter accepts, dropping digits, spaces and
        /// punctuation. "Red/Auburn" becomes "RedAuburn" and "B.L.K." becomes "BLK".
        /// </summary>
        private static string Normalize(System.Collections.Generic.IEnumerable<char> value)
        {
            var result = new System.Collections.Generic.List<char>();
            foreach (var item in value)
            {
                if (char.IsLetter(item))
                {
                    result.Add(item);
                }
            }
            return new string(result.ToArray());
        }

        /// <summary>
        /// Null or empty text returns false before normalizing. Text with no letters, such as
        /// "123", normalizes to an empty string, matches no case and fails. On failure result stays
        /// Bald.
        /// </summary>
        public static bool TryConvert(string value, out HairColor result)
        {
            var success = false;
            result = HairColor.Bald;
            if (!string.IsNullOrEmpty(value))
            {
                success = true;
                switch (Normalize(value).ToUpperInvariant())
                {
                    case "BALD":
                    case "BAL":
                        result = HairColor.Bald;
                        break;
                    case "BLACK":
                    case "BLK":
                    case "BLA":
                        result = HairColor.Black;
                        break;
                    case "BLN":
                    case "BLO":
                    case "BLOND":
                    case "BLONDE":
                    case "BLD":
                        result = HairColor.Blond;
                        break;
                    case "BROWN":
                    case "BRO":
                    case "BRN":
                        result = HairColor.Brown;
                        break;
                    case "GRAY":
                    case "GRY":
                    case "GRA":
                        result = HairColor.Gray;
                        break;
                    // Because spaces and slashes are stripped first, "Red Auburn" and "red/auburn"
                    // both reach "REDAUBURN".
                    case "REDAUBURN":
                    case "RED":
                    case "AUBURN":
                        result = HairColor.RedAuburn;
                        break;
                    case "SANDY":
                    case "SDY":
                    case "SAN":
                        result = HairColor.Sandy;
                        break;
                    case "WHITE":
                    case "WHI":
                    case "WHT":
                        result = HairColor.White;
                        break;

                    // Blue, Green, Orange, Pink and Purple also accept short codes; Orange has
                    // three of them: ORN, ORG and OGE.
                    case "BLUE":
                    case "BLU":
                        result = HairColor.Blue;
                        break;
                    case "GREEN":
                    case "GRN":
                    case "GRE":
                        result = HairColor.Green;
                        break;
                    case "ORANGE":
                    case "ORN":
                    case "ORG":
                    case "OGE":
                        result = HairColor.Orange;
                        break;
                    case "PINK":
                    case "PNK":
                    case "PIN":
                        result = HairColor.Pink;
                        break;
                    case "PURPLE":
                    case "PUR":
                    case "PRP":
                        result = HairColor.Purple;
                        break;
                    default:
                        success = false;
                        break;
                }
            }
            return success;
        }

        /// <summary>
        /// Always succeeds with the member name, such as "RedAuburn".
        /// </summary>
        public static bool TryConvert(HairColor value, [CanBeNull] out string result)
        {
            result = value.ToString();
            return true;
        }
    }
}
