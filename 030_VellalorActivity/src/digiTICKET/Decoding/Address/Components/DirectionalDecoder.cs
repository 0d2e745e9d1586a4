/*
 * Recognizes compass directionals in address tokens, as full words or abbreviations, and
 * normalizes them to forms such as N or SW. A range is one directional, or two adjacent ones that
 * don't pair opposite axes. So adjacent NORTH and EAST are taken together, while N beside S stay
 * two separate singles. Subclasses set the position through IsAfterStreetName, and the
 * after-street case also checks the sibling Suffix context. When the stored values fail to
 * normalize as a unit, each token is abbreviated on its own and a warning is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.Activity.digiTICKET.Decoding.Address.Components
{
    internal abstract class DirectionalDecoder : ComponentContextDecoder<AddressComponent>
    {
        /// <summary>
        /// When true, TryNormalize rejects any range whose next token the sibling Suffix context
        /// accepts as a one-token suffix.
        /// </summary>
        protected abstract bool IsAfterStreetName { get; }

        protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            return IsValid(context, values, startIndex, length, IsAfterStreetName);
        }

        /// <summary>
        /// A null context throws, and null or empty values return null. In the fallback, each
        /// directional token is abbreviated and every other token is kept as written.
        /// </summary>
        protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            string normalizedValue = null;
            if (values != null && values.Length > 0)
            {
                if (TryNormalize(context, values, 0, values.Length, IsAfterStreetName, out string[] normalizedValues))
                {
                    normalizedValue = DecoderHelper.MergeReversedValues(normalizedValues);
                }
                else
                {
                    context.AddWarning("Invalid directional");
                    var newValues = new List<string>(values);
                    for (var i = 0; i < newValues.Count; i++)
                    {
                        if (TryNormalize(newValues[i], out string value) && newValues[i] != value)
                        {
                            newValues[i] = value;
                        }
                    }
                    normalizedValue = DecoderHelper.MergeReversedValues(newValues);
                }
            }
            return normalizedValue;
        }

        /// <summary>
        /// Joins the two abbreviations and rejects any pair naming both north and south, or both
        /// east and west. For example, N with E passes, while NE with SW fails.
        /// </summary>
        private static bool AreConsecutiveDirectionalsAllowed(string firstDirectional, string secondDirectional)
        {
            var combined = string.Join(string.Empty, firstDirectional, secondDirectional);
            return (combined.Contains("N") && combined.Contains("S")) ||
                (combined.Contains("E") && combined.Contains("W")) ? false : true;
        }

        /// <summary>
        /// Only the given window is scanned, and a window reaching past the array throws.
        /// </summary>
        public static bool ContainsDirectional(string[] reversedValues, int startIndex, int length)
        {
            var success = false;
            for (var i = startIndex; i < startIndex + length; i++)
            {
                if (IsDirectional(reversedValues[i]))
                {
                    success = true;
                    break;
                }
            }
            return success;
        }

        /// <summary>
        /// This is a case-insensitive test over the same sixteen spellings that TryNormalize maps.
        /// </summary>
        private static bool IsDirectional(string value)
        {
            bool success;
            switch (value.ToUpperInvariant())
            {
                case "NORTH":
                case "N":
                case "NORTHEAST":
                case "NE":
                case "EAST":
                case "E":
                case "SOUTHEAST":
                case "SE":
                case "SOUTH":
                case "S":
                case "SOUTHWEST":
                case "SW":
                case "WEST":
                case "W":
                case "NORTHWEST":
                case "NW":
                    success = true;
                    break;
                default:
                    success = false;
                    break;
            }
            return success;
        }

        protected static bool IsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length, bool isAfterStreetName)
        {
            string[] normalizedValues;
            return TryNormalize(context, values, startIndex, length, isAfterStreetName, out normalizedValues);
        }

        /// <summary>
        /// The first token of the window must be a directional. Only lengths 1 and 2 can succeed,
        /// and any other length leaves the output null and returns false.
        /// </summary>
        protected static bool TryNormalize(ComponentContext<AddressComponent> context, string[] reversedValues,
            int startIndex, int length, bool isAfterStreetName, out string[] normalizedValues)
        {
            normalizedValues = null;
            if (TryNormalize(reversedValues[startIndex], out var firstNormalizedValue))
            {
                // In the after-street position, if the token at startIndex + 1 validates as a
                // suffix, no length succeeds for this start.
                if (isAfterStreetName && (startIndex + 1) < reversedValues.Length &&
                    context.TryGetSibling(AddressComponent.Suffix, out var suffixContext) &&
                    suffixContext.GetIsValid(reversedValues, startIndex + 1, 1)) { } // The full street name is actually a suffix.
                else switch (length)
                {
                    case 1:
                        // A lone directional is refused while a combinable one sits on either
                        // side, which leaves the pair to length 2. With NORTH then EAST, length 1
                        // fails and length 2 yields N and E.
                        if ((startIndex + 1) < reversedValues.Length && // Directional to the right?
                            TryNormalize(reversedValues[startIndex + 1], out string nextDirectional) &&
                            AreConsecutiveDirectionalsAllowed(nextDirectional, firstNormalizedValue)) { } // Only care about it if it's combined with this one.
                        else if (startIndex > 0 && // Directional to the left?
                            TryNormalize(reversedValues[startIndex - 1], out string previousDirectional) &&
                            AreConsecutiveDirectionalsAllowed(firstNormalizedValue, previousDirectional)) { } // Only care about it if it's combined with this one.
                        else // No direction on the left or right, so this one is alone.
                        {
                            normalizedValues = new[] { firstNormalizedValue };
                        }
                        break;
                    case 2:
                        // The second token is read with no bound check, so the caller's window
                        // must fit inside the array.
                        if (TryNormalize(reversedValues[startIndex + 1], out string secondNormalizedValue) &&
                            AreConsecutiveDirectionalsAllowed(secondNormalizedValue, firstNormalizedValue))
                        {
                            normalizedValues = new[] { firstNormalizedValue, secondNormalizedValue };
                        }
                        break;
                }
            }
            return normalizedValues != null;
        }

        /// <summary>
        /// Maps each full or short spelling, in any letter case, to its abbreviation, and anything
        /// else gives null and false. A null value throws from ToUpperInvariant.
        /// </summary>
        private static bool TryNormalize(string value, out string normalizedValue)
        {
            switch (value.ToUpperInvariant())
            {
                case "NORTH":
                case "N":
                    normalizedValue = "N";
                    break;
                case "NORTHEAST":
                case "NE":
                    normalizedValue = "NE";
                    break;
                case "EAST":
                case "E":
                    normalizedValue = "E";
                    break;
                case "SOUTHEAST":
                case "SE":
                    normalizedValue = "SE";
                    break;
                case "SOUTH":
                case "S":
                    normalizedValue = "S";
                    break;
                case "SOUTHWEST":
                case "SW":
                    normalizedValue = "SW";
                    break;
                case "WEST":
                case "W":
                    normalizedValue = "W";
                    break;
                case "NORTHWEST":
                case "NW":
                    normalizedValue = "NW";
                    break;
                default:
                    normalizedValue = null;
                    break;
            }
            return !string.IsNullOrEmpty(normalizedValue);
        }
    }
}
