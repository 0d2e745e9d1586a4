/*
 * Recognises a street suffix as a single word and rewrites each word of a suffix component to its
 * standard abbreviation. One table holds full names and common abbreviations, and the
 * abbreviations it maps to are accepted as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
    /// <summary>
    /// Street suffixes (AVENUE, AVE, ST, ...), normalized to their standard abbreviation.
    /// </summary>
    class SuffixDecoder : ComponentContextDecoder<AddressComponent>
    {
        /// <summary>
        /// Keys ignore case. Values are stored upper-case, which IsValid relies on when it
        /// upper-cases input before ContainsValue.
        /// </summary>
        private static readonly Dictionary<string, string> Suffixes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "ALLEY", "ALY" }, { "AVENUE", "AVE" }, { "AV", "AVE" }, { "BOULEVARD", "BLVD" }, { "CIRCLE", "CIR" },
            { "COURT", "CT" }, { "CROSSING", "XING" }, { "DRIVE", "DR" }, { "EXPRESSWAY", "EXPY" }, { "FREEWAY", "FWY" },
            { "HIGHWAY", "HWY" }, { "LANE", "LN" }, { "LOOP", "LOOP" }, { "PARKWAY", "PKWY" }, { "PIKE", "PIKE" },
            { "PLACE", "PL" }, { "PLAZA", "PLZ" }, { "POINT", "PT" }, { "ROAD", "RD" }, { "ROW", "ROW" }, { "RUN", "RUN" },
            { "SQUARE", "SQ" }, { "STREET", "ST" }, { "TERRACE", "TER" }, { "TRAIL", "TRL" }, { "WAY", "WAY" }
        };

        protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            // Always true: a span assigned to this component is accepted whatever its words.
            return true;
        }

        protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
        {
            return IsValid(values, startIndex, length);
        }

        protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
        {
            string suffix;
            // "Avenue" becomes AVE through the table, while "blvd" is not a key and is upper-cased
            // to BLVD. Words are joined with single spaces, and null values give null.
            return values == null ? null : string.Join(" ", values.Select(x => Suffixes.TryGetValue(x, out suffix) ? suffix : x.ToUpperInvariant()));
        }

        internal static bool ContainsSuffix(string[] values, int startIndex, int length)
        {
            return ContainsComponent(IsValid, values, startIndex, length);
        }

        private static bool IsValid(string[] values, int startIndex, int length)
        {
            // Only one-word spans qualify, so a length of 2 is rejected even if both words are
            // suffixes.
            return length == 1 && IsValid(values[startIndex]);
        }

        public static bool IsValid(string value)
        {
            // Keys match in any case. An abbreviation that is only a value matches once
            // upper-cased, so "Ct" passes as CT.
            return Suffixes.ContainsKey(value) || Suffixes.ContainsValue(value.ToUpperInvariant());
        }
    }
}
