/*
 * Decides whether a span of address words can be a street name and turns the accepted words into
 * one string. A span is valid when every word looks like a name word, when it reads as a highway
 * designation, or when it is a PO box. The word arrays hold the address words last-first, which is
 * why the PO box checks read the number at the start index and "PO" at the end. Accepting a PO box
 * also relaxes the street number and predirectional contexts. Normalization rewrites any PO box
 * form to the short one before merging the reversed words.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
    class StreetNameDecoder : ComponentContextDecoder<AddressComponent>
    {
        /// <summary>
        /// Returns true for every span, whereas PostdirectionalDecoder's answer depends on the
        /// span's words.
        /// </summary>
        protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            return true;
        }

        protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            bool isValid = IsValid(values, startIndex, length);
            // A PO box carries no street number or predirectional, so each context reached through
            // Next for those components is marked not required; validation therefore changes the
            // context chain as a side effect.
            if (isValid && PoBoxValidator.GetIsValidPoBox(values, startIndex, length))
            {
                var contextNext = context;
                while ((contextNext = contextNext.Next) != null)
                {
                    switch (contextNext.Component)
                    {
                        case AddressComponent.StreetNumber:
                        case AddressComponent.Predirectional:
                            contextNext.IsRequired = false;
                            break;
                    }
                }
            }

            return isValid;
        }

        protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            string merge = null;
            if (values != null && values.Length > 0)
            {
                string[] reversedValues;
                // An invalid span still produces a value: the raw words are merged as they are,
                // and a warning is added.
                if (!TryNormalize(values, out reversedValues))
                {
                    context.AddWarning("Invalid street name");
                    reversedValues = values;
                }

                // reversing for merge only
                merge = DecoderHelper.MergeReversedValues(reversedValues);
            }

            return merge;
        }

        public static bool ContainsStreetName(string[] reversedValues, int startIndex, int length)
        {
            return ContainsComponent(IsValid, reversedValues, startIndex, length);
        }

        /// <summary>
        /// Names consist of at least one letter (order 1-5, destination 18-80).
        /// U.S. Navy allows digits followed by functions. Secretary of the Navy Instruction 5215.8E: Form Subject
        /// to ISIC DD 1166R/N-9401000. e.g. 2ND FL (order 29-30, destination 63).
        /// Some addresses use ampersand (order 35).
        /// </summary>
        static bool IsPossible(string value)
        {
            // The whole word must be made of letters, ordinal numbers such as 2ND or 42nd, and the
            // characters passed to CreateRegexOrPattern. A bare number such as 123, or a mixed
            // token such as A1, fails here, so such words can only pass through the highway or PO
            // box checks.
            return RegexProvider.Default.GetItem("^(?:[A-Z]|\\d+(?:st|nd|rd|th)\\b|" + DecoderHelper.CreateRegexOrPattern(new[] { '.', '/', '-', ' ', '&' }) + ")+$", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase).IsMatch(value);
        }

        static bool IsValid(string[] reversedValues, int startIndex, int length)
        {
            // Zero length is invalid; otherwise the three tests are tried in order, and the first
            // that passes decides.
            bool result = length > 0;
            if (result)
            {
                result = reversedValues.Skip(startIndex).Take(length).All(x => IsPossible(x)) ||
                         HighwayNameValidator.GetIsValidHighway(reversedValues, startIndex, length) ||
                         PoBoxValidator.GetIsValidPoBox(reversedValues, startIndex, length);
            }

            return result;
        }

        static bool TryNormalize(string[] reversedValues, out string[] normalizedValues)
        {
            normalizedValues = null;

            // Validity is checked over the whole array. A PO box is rewritten, any other valid
            // name is copied unchanged, and an invalid one leaves normalizedValues null so the
            // method returns false.
            if (IsValid(reversedValues, 0, reversedValues.Length))
            {
                if (!PoBoxValidator.TryNormalizePoBox(reversedValues, out normalizedValues))
                {
                    normalizedValues = new string[reversedValues.Length];
                    reversedValues.CopyTo(normalizedValues, 0); // for warning
                }
            }

            return normalizedValues != null;
        }

        private static class HighwayNameValidator
        {
            /// <summary>
            /// Accepts a span in which every word is a name word, except that a highway number is
            /// allowed when the next array entry (the word before it in the address) is a highway
            /// prefix. The last word may instead be an interstate such as I10. For example,
            /// reversed ["10","HWY","OLD"] passes: 10 is a number followed by the prefix HWY, and
            /// the other words are name words.
            /// </summary>
            internal static bool GetIsValidHighway(string[] reversedValues, int startIndex, int length)
            {
                bool result = false;

                if (length > 0)
                {
                    result = true;

                    var end = startIndex + length - 1;
                    for (var i = startIndex; i < end + 1; i++)
                    {
                        if (IsPossible(reversedValues[i]))
                        {
                            continue;
                        }

                        // The last word has no following entry inside the span to serve as its
                        // prefix, so only the interstate form is allowed there.
                        if (i == end)
                        {
                            result = IsPossibleInterstate(reversedValues, i);
                            break;
                        }

                        if (IsPossibleHighwayNumber(reversedValues, i) && IsPossibleHighwayNumberPrefix(reversedValues, i + 1))
                        {
                            continue;
                        }

                        result = false;
                        break;
                    }
                }

                return result;
            }

            static bool IsPossibleHighwayNumber(string[] reversedValues, int index)
            {
                // Digits optionally followed by letters, such as 10 or 35E.
                return RegexProvider.Default.GetItem(@"^\d+[A-Z]*$", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase).IsMatch(reversedValues[index]);
            }

            static bool IsPossibleHighwayNumberPrefix(string[] reversedValues, int index)
            {
                // Matched after upper-casing against fixed route prefixes; otherwise any value
                // that StateConverter.TryConvert accepts as a state also counts.
                switch (reversedValues[index].ToUpperInvariant())
                {
                    case "CR":
                    case "EXPRESSWAY":
                    case "FM":
                    case "HIWAY":
                    case "HWY":
                    case "HIGHWAY":
                    case "INTERSTATE":
                    case "LOOP":
                    case "RD":
                    case "ROAD":
                    case "ROUTE":
                    case "RT":
                    case "RTE":
                    case "SR":
                    case "TSR":
                    case "US":
                        return true;
                }

                State state;

                return StateConverter.TryConvert(reversedValues[index], out state);
            }

            static bool IsPossibleInterstate(string[] reversedValues, int index)
            {
                return RegexProvider.Default.GetItem(@"^I\d+$", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase).IsMatch(reversedValues[index]);
            }
        }

        private static class PoBoxValidator
        {
            internal static bool GetIsValidPoBox(string[] reversedValues, int startIndex, int length)
            {
                // Only three- or four-word spans can be PO boxes, and the first word (the box
                // number) is not checked, so reversed ["12","BOX","PO"] and
                // ["12","box","office","post"] both pass.
                switch (length)
                {
                    case 3:
                        return string.Equals("PO", reversedValues[startIndex + 2], StringComparison.OrdinalIgnoreCase) &&
                                string.Equals("BOX", reversedValues[startIndex + 1], StringComparison.OrdinalIgnoreCase);
                    case 4:
                        return string.Equals("POST", reversedValues[startIndex + 3], StringComparison.OrdinalIgnoreCase) &&
                                string.Equals("OFFICE", reversedValues[startIndex + 2], StringComparison.OrdinalIgnoreCase) &&
                                string.Equals("BOX", reversedValues[startIndex + 1], StringComparison.OrdinalIgnoreCase);
                    default:
                        return false;
                }
            }

            internal static bool TryNormalizePoBox(string[] reversedValues, out string[] normalizedValues)
            {
                normalizedValues = null;
                // Both forms collapse to the three words [number, "BOX", "PO"] with the number
                // upper-cased, so POST OFFICE BOX 12 is stored as the reversed form of PO BOX 12.
                if (GetIsValidPoBox(reversedValues, 0, reversedValues.Length))
                {
                    normalizedValues = new string[3];
                    normalizedValues[0] = reversedValues[0].ToUpperInvariant();
                    normalizedValues[1] = "BOX";
                    normalizedValues[2] = "PO";
                }
                return normalizedValues != null;
            }
        }
    }
}
