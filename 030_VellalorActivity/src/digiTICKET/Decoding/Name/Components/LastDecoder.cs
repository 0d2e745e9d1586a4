/*
 * Validates a last name of any length in which leading particles such as "van" or "de" may come
 * before the final word, and merges all the words into one value.
 */
using Vellalor.Activity.digiTICKET.Decoding.Address;
using Vellalor.Activity.digiTICKET.Utilities.Extensions;

namespace Vellalor.Activity.digiTICKET.Decoding.Name.Components
{
    internal class LastDecoder : NameBaseDecoder
    {
        protected override int MaxWords { get { return int.MaxValue; } }

        /// <summary>
        /// Every word before the final one must be a listed prefix, and the final word must pass
        /// NameBaseDecoder.IsValid. For ["van","der","Berg"] the first two words are prefixes and
        /// "Berg" is checked; ["Mary","Smith"] fails on "Mary". With length 1 the loop does not
        /// run, so only the single word is checked.
        /// </summary>
        protected override bool GetIsValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
        {
            bool result = true;

            for (var i = startIndex; i < startIndex + length - 1; i++)
            {
                if (!IsPrefix(values[i]))
                {
                    result = false;
                    break;
                }
            }

            if (result) { result = IsValid(context, values[startIndex + length - 1]); }

            return result;
        }

        /// <summary>
        /// Passes every word to DecoderHelper.MergeValues, whereas the base decoder keeps only the
        /// first word.
        /// </summary>
        protected override string NormalizeValuesAndAddWarnings(ComponentContext<NameComponent> context, string[] values) { return DecoderHelper.MergeValues(values); }

        /// <summary>
        /// The match ignores case because of ToUpperInvariant, so "Van", "van" and "VAN" all count
        /// as prefixes.
        /// </summary>
        private static bool IsPrefix(string value)
        {
            switch (value.ToUpperInvariant())
            {
                case "BAR":
                case "BEN":
                case "BIN":
                case "DA":
                case "DAL":
                case "DE":
                case "DEL":
                case "DER":
                case "DI":
                case "IBN":
                case "LA":
                case "LE":
                case "SAN":
                case "ST":
                case "STE":
                case "VAN":
                case "DEN":
                case "VEL":
                case "VON":
                    return true;
                default:
                    return false;
            }
        }
    }
}
