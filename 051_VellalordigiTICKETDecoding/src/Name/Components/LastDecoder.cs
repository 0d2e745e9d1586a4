/*
 * A last-name decoder that accepts a span of any length whose words before the last are all
 * surname prefixes, and joins the words with MergeValues.
 */
using System;

namespace Vellalor.digiTICKET.Decoding.Name.Components
{
    class LastDecoder : NameBaseDecoder
    {
        protected override int MaxWords
        {
            get
            {
                // There is no word limit, so a chain of prefixes of any length is allowed.
                return Int32.MaxValue;
            }
        }

        protected override bool GetIsValid(Address.ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
        {
            bool isValid = true;

            // Every word but the last must be a prefix: for VAN DER BERG, VAN and DER pass here,
            // and BERG goes to the base IsValid check. A single-word span skips the loop entirely.
            for (var i = startIndex; i < startIndex + length - 1; i++)
            {
                if (!IsPrefix(values[i]))
                {
                    isValid = false;
                    break;
                }
            }

            if (isValid)
            {
                isValid = IsValid(context, values[startIndex + length - 1]);
            }

            return isValid;
        }

        protected override string NormalizeValuesAndAddWarnings(Address.ComponentContext<NameComponent> context, string[] values)
        {
            return Address.DecoderHelper.MergeValues(values);
        }

        /// <summary>
        /// See http://ssa-custhelp.ssa.gov/app/answers/detail/a_id/474/~/where-does-ssa-get-its-name-variants-file%3F.
        /// </summary>
        static bool IsPrefix(string value)
        {
            // Compared after upper-casing, so de, De and DE all count; only whole words match, so
            // DELA is not a prefix.
            switch (value.ToUpperInvariant())
            {
                case "BAR": // german
                case "BEN": // Catalan Jewish
                case "BIN": // arabic
                case "DA":
                case "DAL": // spanish
                case "DE":
                case "DEL": // italian
                case "DEN": // dutch
                case "DER":
                case "DI":  // italian
                case "IBN": // arabic
                case "LA":  // french
                case "LE":  // french
                case "SAN": // spanish
                case "ST":
                case "STE": // french
                case "VAN":
                case "VEL": // german
                case "VON":
                    return true;
                default:
                    return false;
            }
        }
    }
}
