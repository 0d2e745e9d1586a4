/*
 * Recognizes and normalizes the state part of an address. A span of values counts as a state only
 * if its merged text converts through StateConverter, and the canonical form is that converted
 * state's ToString text. Normalization also uses the sibling Zip component: it warns when a
 * recognized state does not fit the zip, and when there are no state values it tries to infer the
 * state from the zip alone.
 */
using System;
using System.Globalization;
using Vellalor.digiTICKET.Decoding.States;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
    class StateDecoder : ComponentContextDecoder<AddressComponent>
    {
        #region ComponentContextDecoder<AddressComponent> Members

        protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, 
            int startIndex, int length)
        {
            // Forced valid when the span parses as a state, or when no city can be found in the
            // same span, so a span that could still be read as a city is not forced into the state
            // slot.
            return IsValid(values, startIndex, length) || 
                   !CityDecoder.ContainsCity(values, startIndex, length);
        }

        protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            return IsValid(values, startIndex, length);
        }

        protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            string result = null;

            if (values != null && values.Length > 0)
            {
                // Merged with the same helper that IsValid uses on a span, so validation and
                // normalization look up the same text.
                string normalizedValue = DecoderHelper.MergeReversedValues(values);

                string normalizedState;
                if (!TryNormalizeState(normalizedValue, out normalizedState))
                {
                    context.AddWarning("Invalid state name");
                    // An unrecognized state is kept as its merged text with a warning, so the
                    // result is still non-null here.
                    result = normalizedValue;
                }
                else
                {
                    result = normalizedState;
                    // The zip cross-check runs only after the state converts; an empty or missing
                    // zip skips it with no warning.
                    var zip = context.GetSiblingValueOrDefault(AddressComponent.Zip);
                    if (!string.IsNullOrEmpty(zip) && !CityStateZipLookup.ZipCodeExists(result, zip))
                    {
                        context.AddWarning(string.Format(CultureInfo.InvariantCulture, "State '{0}' is not valid for zip code '{1}'", result, zip));
                    }
                }
            }
            else
            {
                // With no state values the state is inferred from the zip; if the zip is empty or
                // unknown, the result stays null.
                var zip = context.GetSiblingValueOrDefault(AddressComponent.Zip);
                string state;
                if (!string.IsNullOrEmpty(zip) && CityStateZipLookup.TryGetStateFromZipCode(zip, out state))
                {
                    result = state;
                }
            }

            return result;
        }

        #endregion

        public static bool ContainsState(string[] reversedValues, int startIndex, int length)
        {
            return ContainsComponent(IsValid, reversedValues, startIndex, length);
        }

        private static bool IsValid(string[] reversedValues, int startIndex, int length)
        {
            string normalizedValue = DecoderHelper.MergeReversedValues(reversedValues, startIndex, length);

            string normalizedState;
            return TryNormalizeState(normalizedValue, out normalizedState);
        }

        private static bool TryNormalizeState(string value, out string normalizedValue)
        {
            State state;
            // Null stands for failure, so the boolean return is read from it instead of a separate
            // flag.
            normalizedValue = StateConverter.TryConvert(value, out state) ? state.ToString() : null;
            return normalizedValue != null;
        }
    }
}
