/*
 * Recognises name suffixes such as "Jr", "MD" or "III" from a fixed list and decodes runs of them
 * as the suffix component. NameBaseDecoder also calls its static helpers to keep a name run from
 * taking a suffix that the next component should get.
 */
using Vellalor.Activity.digiTICKET.Decoding.Address;
using System;

namespace Vellalor.Activity.digiTICKET.Decoding.Name.Components
{
    internal class SuffixDecoder : ComponentContextDecoder<NameComponent>
    {
        #region Methods (7)

        // Protected Methods (3) 

        protected override bool GetIsForceValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
        {
            // Always accepts, with no backward scan, unlike the name and title decoders.
            return true;
        }

        protected override bool GetIsValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
        {
            return IsValid(values, startIndex, length);
        }

        protected override string NormalizeValuesAndAddWarnings(ComponentContext<NameComponent> context, string[] values)
        {
            return DecoderHelper.MergeValues(values);
        }

        // Internal Methods (1) 

        internal static bool ContainsSuffix(string[] values, int startIndex, int length)
        {
            // Passes the run test below to the base ContainsComponent as its predicate.
            return ContainsComponent(new Func<string[], int, int, bool>(IsValid), values, startIndex, length);
        }

        // Private Methods (1) 

        private static bool IsValid(string[] values, int startIndex, int length)
        {
            // Only the first and last words of the run are tested, and a one-word run tests that
            // word alone.
            return IsValid(values[startIndex]) && (length == 1 || IsValid(values[startIndex + length - 1]));
        }

        // Public Methods (2) 

        public static bool IsValid(string value)
        {
            // An exact match that ignores case, without trimming, so "jr" and "iii" pass but "Jr."
            // fails. The single letters "I" and "V" and the bare digits 1 to 9 also count as
            // suffixes.
            switch (value.ToUpperInvariant())
            {
                case "SR":
                case "JR":
                case "PHD":
                case "MD":
                case "RN":
                case "ESQ":
                case "ESQUIRE":
                case "1":
                case "1ST":
                case "I":
                case "2":
                case "2ND":
                case "II":
                case "3":
                case "3RD":
                case "III":
                case "4":
                case "4TH":
                case "IV":
                case "5":
                case "5TH":
                case "V":
                case "6":
                case "6TH":
                case "VI":
                case "7":
                case "7TH":
                case "VII":
                case "8":
                case "8TH":
                case "VIII":
                case "9":
                case "9TH":
                case "IX":
                    return true;

                default:
                    return false;
            }
        }

        public static bool NextIsSuffix(ComponentContext<NameComponent> context)
        {
            ComponentContext<NameComponent> nextContext = context.Next;
            // Returns false when there is no next context.
            return nextContext != null && nextContext.Component == NameComponent.Suffix;
        }

        #endregion Methods
    }
}
