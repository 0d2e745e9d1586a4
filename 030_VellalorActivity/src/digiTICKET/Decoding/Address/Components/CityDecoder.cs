/*
 * Decides whether a range of address tokens is a city, and normalizes the city once chosen. A
 * range is valid when its merged text uses only letters, apostrophes, slashes, hyphens and spaces
 * and is listed in CityStateZipLookup under some state. It must also not extend by one more token
 * into another listed city, so the token scan settles on the longest name. In forced decoding a
 * range also passes if none of its tokens is a secondary unit, directional or suffix. Normalizing
 * checks the city against the sibling State value and only adds warnings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.Activity.digiTICKET.Utilities.Providers;

namespace Vellalor.Activity.digiTICKET.Decoding.Address.Components
{
    internal class CityDecoder : ComponentContextDecoder<AddressComponent>
    {
        /// <summary>
        /// This is the forced fallback: an unlisted name is still accepted as long as none of its
        /// tokens looks like one of those other address parts.
        /// </summary>
        protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            return GetIsValid(context, values, startIndex, length) ||
                (!SecondaryUnitDecoder.ContainsSecondaryUnit(values, startIndex, length) &&
                 !DirectionalDecoder.ContainsDirectional(values, startIndex, length) &&
                 !SuffixDecoder.ContainsSuffix(values, startIndex, length));
        }

        protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            return IsValid(values, startIndex, length);
        }

        /// <summary>
        /// A null context throws, and null or empty values give null with no warning. A city not
        /// listed for the state, or a missing state, only adds a warning, and the merged value is
        /// still returned.
        /// </summary>
        protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            string normalizedValue = null;
            if (values != null && values.Length > 0)
            {
                normalizedValue = DecoderHelper.MergeReversedValues(values);
                var state = context.GetSiblingValueOrDefault(AddressComponent.State);
                if (!string.IsNullOrEmpty(state))
                {
                    if (!CityStateZipLookup.CityExists(state, normalizedValue)) // Check for city in invalid state
                    {
                        context.AddWarning("City name is not valid for current state");
                    }
                }
                else
                {
                    context.AddWarning("Unable to verify city because the state was not specified");
                }
            }
            return normalizedValue;
        }

        private static bool CityExists(IEnumerable<string> reversedValues, int startIndex, int length)
        {
            return CityStateZipLookup.CityExists(
                DecoderHelper.MergeReversedValues(reversedValues, startIndex, length));
        }

        public static bool ContainsCity(string[] reversedValues, int startIndex, int length)
        {
            return ContainsComponent(IsValid, reversedValues, startIndex, length);
        }

        private static bool IsPossible(IEnumerable<string> reversedValues, int startIndex, int length)
        {
            return reversedValues.Skip(startIndex).Take(length).All(IsPossible);
        }

        /// <summary>
        /// The pattern needs the whole string to be one or more letters or the four extra
        /// characters, in any letter case, so "O'FALLON" passes while "ST." or "2ND" fail.
        /// </summary>
        private static bool IsPossible(string value)
        {
            char[] cityCharacters = { '\'', '/', '-', ' ' };
            return RegexProvider.Default.GetItem(
                @"^(?:[A-Z]|" + DecoderHelper.CreateRegexOrPattern(cityCharacters) + ")+$",
                RegexOptions.IgnoreCase | RegexOptions.Singleline).IsMatch(value);
        }

        private static bool IsValid(string city)
        {
            return IsPossible(city) && CityStateZipLookup.CityExists(city);
        }

        /// <summary>
        /// If the range merges to a listed city, but the same start with length + 1 also gives
        /// possible tokens that merge to a listed city, this shorter range is rejected. A range
        /// that already reaches the last token is not compared.
        /// </summary>
        private static bool IsValid(string[] reversedValues, int startIndex, int length)
        {
            var city = DecoderHelper.MergeReversedValues(reversedValues, startIndex, length);
            return IsValid(city) &&
                ((startIndex + length) >= reversedValues.Length ||
                 !IsPossible(reversedValues, startIndex, length + 1) ||
                 !CityExists(reversedValues, startIndex, length + 1));
        }
    }
}
