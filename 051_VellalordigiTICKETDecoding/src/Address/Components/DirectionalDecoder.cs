/*
 * Validates and normalizes directional words such as N, NORTH-EAST or SW in an address, and serves
 * as the base for directional decoders such as PostdirectionalDecoder. GetIsValid accepts a span
 * only if every word matches the direction regex. NormalizeValuesAndAddWarnings then upper-cases
 * the words and maps each one to its standard abbreviation through GetStandardDirection. If any
 * word has no mapping, it keeps the original words and records a warning on the context. The
 * static ContainsDirectional lets other decoders ask whether a span holds any standard direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
    abstract class DirectionalDecoder : ComponentContextDecoder<AddressComponent>
    {
        protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            // A zero-length span is rejected before the word check, because All over an empty
            // sequence would return true.
            if (length == 0)
            {
                return false;
            }

            return values.Skip(startIndex).Take(length).All(IsPossibleDirection);
        }

        protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // An optional direction that took no words has no value.
            if (values == null) { return null; }

            // Upper-casing comes first because GetStandardDirection matches only exact upper-case
            // spellings.
            var upperCaseValues = values.Select(x => x.ToUpperInvariant()).ToArray();
            var standardDirections = upperCaseValues.Select(x => GetStandardDirection(x)).ToArray();

            // Every word must map to a standard direction; an unmapped word gives null and fails
            // the check.
            if (standardDirections.All(x => x != null))
            {
                // The separator depends on how the first word was written: ["N","E"] gives "NE",
                // ["NORTH","EAST"] gives "N E", and ["north"] gives "N".
                return upperCaseValues.First().Length == 1 ? string.Concat(standardDirections) : string.Join(" ", standardDirections);
            }
            else
            {
                // The fallback keeps the words as received, in their original case, so nothing is
                // lost; for example "N-EAST" passes IsPossibleDirection but has no case in
                // GetStandardDirection, so it lands here.
                context.AddWarning("Direction field name is not standard and cannot be reliably updated.");
                return string.Join(" ", values);
            }
        }

        protected abstract bool IsAfterStreetName { get; }

        /// <summary>
        /// Whether any word of the span is a standard direction (N, NORTH, NE, ...).
        /// </summary>
        public static bool ContainsDirectional(string[] reversedValues, int startIndex, int length)
        {
            // Each word is upper-cased before lookup, so the check ignores case; an empty span
            // returns false.
            return reversedValues.Skip(startIndex).Take(length).Any(x => GetStandardDirection(x.ToUpperInvariant()) != null);
        }

        /// <summary>
        /// Checks a single word, ignoring case, against one alternation of anchored patterns (eight
        /// in all, four plain and four diagonal). A word may itself contain a space or hyphen, as
        /// in "NORTH EAST", because the diagonal patterns allow [- ]? between the halves.
        /// </summary>
        private bool IsPossibleDirection(string value)
        {
            var eastPattern = "^(?:EAST|E)$";
            var northPattern = "^(?:NORTH|N)$";
            var southPattern = "^(?:SOUTH|S)$";
            var westPattern = "^(?:WEST|W)$";

            var northEastPattern = "^(?:NORTH[- ]?EAST|N[- ]?EAST|NORTH[- ]?E|N[- ]?E)$";
            var northWestPattern = "^(?:NORTH[- ]?WEST|N[- ]?WEST|NORTH[- ]?W|N[- ]?W)$";
            var southEastPattern = "^(?:SOUTH[- ]?EAST|S[- ]?EAST|SOUTH[- ]?E|S[- ]?E)$";
            var southWestPattern = "^(?:SOUTH[- ]?WEST|S[- ]?WEST|SOUTH[- ]?W|S[- ]?W)$";

            // Each alternative carries its own ^ and $, so the whole word must match one spelling;
            // "NORTHERN" fails.
            return RegexProvider.Default.GetItem(string.Join("|", new[]
                                                                       {
                                                                           eastPattern,
                                                                           northPattern,
                                                                           southPattern,
                                                                           westPattern,
                                                                           northEastPattern,
                                                                           northWestPattern,
                                                                           southEastPattern,
                                                                           southWestPattern
                                                                       })
                                    , RegexOptions.CultureInvariant | RegexOptions.IgnoreCase).IsMatch(value);
        }

        /// <summary>
        /// Looks up an upper-case spelling exactly, with case mattering; anything not listed
        /// returns null, which callers treat as non-standard.
        /// </summary>
        private static string GetStandardDirection(string fromValue)
        {
            switch (fromValue)
            {
                case "EAST":
                case "E":
                    return "E";
                case "NORTH":
                case "N":
                    return "N";
                case "NORTHEAST":
                case "NORTH-EAST":
                case "NORTH EAST":
                case "NORTHE":
                case "NORTH-E":
                case "NORTH E":
                case "NE":
                case "N-E":
                case "N E":
                    return "NE";
                case "NORTHWEST":
                case "NORTH-WEST":
                case "NORTH WEST":
                case "NORTHW":
                case "NORTH-W":
                case "NORTH W":
                case "NW":
                case "N-W":
                case "N W":
                    return "NW";
                case "SOUTH":
                case "S":
                    return "S";
                case "SOUTHEAST":
                case "SOUTH-EAST":
                case "SOUTH EAST":
                case "SOUTHE":
                case "SOUTH-E":
                case "SOUTH E":
                case "SE":
                case "S-E":
                case "S E":
                    return "SE";
                case "SOUTHWEST":
                case "SOUTH-WEST":
                case "SOUTH WEST":
                case "SOUTHW":
                case "SOUTH-W":
                case "SOUTH W":
                case "SW":
                case "S-W":
                case "S W":
                    return "SW";
                case "WEST":
                case "W":
                    return "W";
            }

            return null;
        }
    }
}
