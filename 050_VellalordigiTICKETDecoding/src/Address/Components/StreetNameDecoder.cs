/*
 * Decides whether a span of reversed address tokens can be a street name, and turns an accepted
 * token set into one string. A span passes IsValid when every token is plain street text, when it
 * reads as a highway name, or when it is a PO box; PoBoxValidator and HighwayNameValidator supply
 * the last two tests. GetIsValid also makes later street-number and predirectional contexts
 * optional once a PO box is seen. NormalizeValuesAndAddWarnings rewrites PO boxes to one canonical
 * form, and when the token set fails IsValid it adds a warning and keeps the raw tokens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
    internal class StreetNameDecoder : ComponentContextDecoder<AddressComponent>
    {
        private static class PoBoxValidator
        {
            /// <summary>
            /// Because the tokens are reversed, the box number sits at startIndex and the words
            /// that precede it in reading order follow at higher indexes; the number itself is
            /// never inspected.
            /// </summary>
            internal static Boolean GetIsValidPoBox(String[] reversedValues, Int32 startIndex, Int32 length)
            {
                switch (length)
                {
                    // PO BOX 12 arrives as [12, BOX, PO] and matches; case is ignored.
                    case 3:
                        return String.Equals(
                            reversedValues[startIndex + 2], "PO", StringComparison.OrdinalIgnoreCase)
                            && String.Equals(reversedValues[startIndex + 1], "BOX", StringComparison.OrdinalIgnoreCase);
                    // POST OFFICE BOX 12 arrives as [12, BOX, OFFICE, POST].
                    case 4:
                        return String.Equals(
                            reversedValues[startIndex + 3], "POST", StringComparison.OrdinalIgnoreCase)
                            && String.Equals(
                                reversedValues[startIndex + 2], "OFFICE", StringComparison.OrdinalIgnoreCase)
                            && String.Equals(
                                reversedValues[startIndex + 1], "BOX", StringComparison.OrdinalIgnoreCase);
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Only the whole array is tested, so any extra token beside a PO box makes it fail and
            /// leaves normalizedValues null.
            /// </summary>
            internal static Boolean TryNormalizePoBox(String[] reversedValues, out String[] normalizedValues)
            {
                normalizedValues = null;

                if (GetIsValidPoBox(reversedValues, 0, reversedValues.Length))
                {
                    // Both spellings collapse to the three-token form, e.g. [7a, box, office,
                    // post] becomes [7A, BOX, PO].
                    normalizedValues = new String[3];
                    normalizedValues[0] = reversedValues[0].ToUpperInvariant();
                    normalizedValues[1] = "BOX";
                    normalizedValues[2] = "PO";
                }

                return normalizedValues != null;
            }
        }

        /// <summary>
        /// Accepts spans in which a number that is not plain street text is paired with a route
        /// prefix word.
        /// </summary>
        private static class HighwayNameValidator
        {
            /// <summary>
            /// An empty span is false; otherwise the result starts true and fails at the first
            /// token that cannot be explained. Example: HWY 35A arrives as [35A, HWY]; 35A fails
            /// IsPossible, is not last, matches the number pattern and HWY is a prefix, so the loop
            /// goes on and HWY then passes IsPossible.
            /// </summary>
            internal static Boolean GetIsValidHighway(String[] reversedValues, Int32 startIndex, Int32 length)
            {
                Boolean result = false;

                if (length > 0)
                {
                    result = true;

                    for (Int32 i = startIndex, endIndex = startIndex + length - 1; i <= endIndex; i++)
                    {
                        if (!IsPossible(reversedValues[i]))
                        {
                            // A failing last token has no prefix after it, so the interstate
                            // pattern alone decides the result.
                            if (i == endIndex)
                            {
                                result = IsPossibleInterstate(reversedValues, i);
                                break;
                            }
                            else if (IsPossibleHighwayNumber(reversedValues, i)
                                && IsPossibleHighwayNumberPrefix(reversedValues, i + 1))
                            {
                                // i is below endIndex here, so i + 1 stays inside the span; the
                                // prefix token is still checked on the next pass.
                                continue;
                            }
                            else
                            {
                                result = false;
                                break;
                            }
                        }
                    }
                }

                return result;
            }

            private static Boolean IsPossibleHighwayNumber(String[] reversedValues, Int32 index)
            {
                return RegexProvider.Default.GetItem(
                    @"^\d+[A-Z]*$", RegexOptions.Singleline | RegexOptions.IgnoreCase).IsMatch(reversedValues[index]);
            }

            private static Boolean IsPossibleHighwayNumberPrefix(String[] reversedValues, Int32 index)
            {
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

                    default:
                        // Any value StateConverter.TryConvert accepts also counts as a prefix; the
                        // parsed state is discarded.
                        State state;
                        return StateConverter.TryConvert(reversedValues[index], out state);
                }
            }

            private static Boolean IsPossibleInterstate(String[] reversedValues, Int32 index)
            {
                return RegexProvider.Default.GetItem(
                    @"^I\d+$", RegexOptions.Singleline | RegexOptions.IgnoreCase).IsMatch(reversedValues[index]);
            }
        }

        /// <summary>
        /// Returns true for every context and span, whatever the tokens.
        /// </summary>
        protected override Boolean GetIsForceValid(
            ComponentContext<AddressComponent> context, String[] values, Int32 startIndex, Int32 length)
        {
            return true;
        }

        protected override Boolean GetIsValid(
            ComponentContext<AddressComponent> context, String[] values, Int32 startIndex, Int32 length)
        {
            Boolean result = IsValid(values, startIndex, length);

            // A PO box line has no street number or predirectional, so every later context for
            // those components along the Next chain is made optional instead of required.
            if (result && PoBoxValidator.GetIsValidPoBox(values, startIndex, length))
            {
                var next = context;

                while ((next = next.Next) != null)
                {
                    switch (next.Component)
                    {
                        case AddressComponent.StreetNumber:
                        case AddressComponent.Predirectional:
                            next.IsRequired = false;
                            break;
                    }
                }
            }

            return result;
        }

        protected override String NormalizeValuesAndAddWarnings(
            ComponentContext<AddressComponent> context, String[] values)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            String result = null;

            // Null or empty values give a null result and no warning.
            if ((values != null) && (values.Length > 0))
            {
                String[] normalizedValues;

                // When the full token set fails IsValid, the raw tokens are still merged, so a
                // value is produced alongside the warning.
                if (!TryNormalize(values, out normalizedValues))
                {
                    context.AddWarning("Invalid street name");
                    normalizedValues = values;
                }

                result = DecoderHelper.MergeReversedValues(normalizedValues);
            }

            return result;
        }

        /// <summary>
        /// Hands the span test to the base ContainsComponent, using the same IsValid rule as
        /// GetIsValid.
        /// </summary>
        public static Boolean ContainsStreetName(String[] reversedValues, Int32 startIndex, Int32 length)
        {
            return ContainsComponent(IsValid, reversedValues, startIndex, length);
        }

        /// <summary>
        /// A token passes when it consists only of letters, listed punctuation, and digit runs that
        /// end at a word boundary or in st, nd, rd or th. Example: 5th and MAIN pass, while 35A
        /// fails because its digits are followed by a letter that is none of those suffixes.
        /// </summary>
        private static Boolean IsPossible(String value)
        {
            Char[] possibleChars = new Char[] {'.', '/', '-', ' ', '&'};
            Regex regex = RegexProvider.Default.GetItem(
                @"^(?:[A-Z]|\d+(?:\b|st|nd|rd|th)\b|" + DecoderHelper.CreateRegexOrPattern(possibleChars) + ")+$",
                RegexOptions.Singleline | RegexOptions.IgnoreCase);
            return regex.IsMatch(value);
        }

        /// <summary>
        /// Zero length is always invalid. Otherwise the plain-text, highway and PO box tests are
        /// tried in that order, and any one passing is enough.
        /// </summary>
        private static Boolean IsValid(String[] reversedValues, Int32 startIndex, Int32 length)
        {
            return (length > 0)
                && ((reversedValues.Skip(startIndex).Take(length).All(IsPossible)
                 || HighwayNameValidator.GetIsValidHighway(reversedValues, startIndex, length))
                 || PoBoxValidator.GetIsValidPoBox(reversedValues, startIndex, length));
        }

        /// <summary>
        /// Validates the whole array. A PO box is rewritten, any other valid input is copied into a
        /// new array, and invalid input returns false with a null result.
        /// </summary>
        private static Boolean TryNormalize(String[] reversedValues, out String[] normalizedValues)
        {
            normalizedValues = null;

            if (IsValid(reversedValues, 0, reversedValues.Length))
            {
                if (!PoBoxValidator.TryNormalizePoBox(reversedValues, out normalizedValues))
                {
                    normalizedValues = new String[reversedValues.Length];
                    reversedValues.CopyTo(normalizedValues, 0);
                }
            }

            return normalizedValues != null;
        }
    }
}
