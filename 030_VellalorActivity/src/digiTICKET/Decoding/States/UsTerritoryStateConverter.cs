/*
 * Maps text to State values for the District of Columbia and the listed territories and associated
 * states, and back again. Matching ignores case and compares against the two-letter code or the
 * full name; multi-word names are also accepted without spaces. The fifty states themselves are
 * not matched here.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.Activity.digiTICKET.Decoding.States
{
    public class UsTerritoryStateConverter : CustomTypeConverter<State>
    {
        /// <summary>
        /// TryConvertFrom maps a State to text and TryConvertTo maps text to a State, each through
        /// the static TryConvert overloads.
        /// </summary>
        public override bool TryConvertFrom([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, State value, [CanBeNull] out string result) { return TryConvert(value, out result); }
        public override bool TryConvertTo([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, string value, [CanBeNull] out State result) { return TryConvert(value, out result); }

        /// <summary>
        /// Returns null for unmatched text, so a miss is not reported as the AK placeholder.
        /// </summary>
        public static State? ConvertOrNull(string value)
        {
            State? result = null;
            State r;
            if (TryConvert(value, out r))
            {
                result = r;
            }
            return result;
        }

        /// <summary>
        /// Null or empty text returns false. On failure result is State.AK, a value this converter
        /// never returns on success, so the return value must be checked. The text is not trimmed,
        /// so " PR" fails.
        /// </summary>
        public static bool TryConvert(string value, out State result)
        {
            var success = false;
            result = State.AK;
            if (!string.IsNullOrEmpty(value))
            {
                success = true;
                switch (value.ToUpperInvariant())
                {
                    case "AS":
                    case "AMERICAN SAMOA":
                    case "AMERICANSAMOA":
                        result = State.AS;
                        break;
                    case "DC":
                    case "DISTRICT OF COLUMBIA":
                    case "DISTRICTOFCOLUMBIA":
                        result = State.DC;
                        break;
                    case "FM":
                    case "FEDERATED STATES OF MICRONESIA":
                    case "FEDERATEDSTATESOFMICRONESIA":
                        result = State.FM;
                        break;
                    case "GU":
                    case "GUAM":
                        result = State.GU;
                        break;
                    case "MH":
                    case "MARSHALL ISLANDS":
                    case "MARSHALLISLANDS":
                        result = State.MH;
                        break;
                    case "MP":
                    case "NORTHERN MARIANA ISLANDS":
                    case "NORTHERNMARIANAISLANDS":
                        result = State.MP;
                        break;
                    case "PR":
                    case "PUERTO RICO":
                    case "PUERTORICO":
                        result = State.PR;
                        break;
                    case "PW":
                    case "PALAU":
                        result = State.PW;
                        break;
                    // Virgin Islands also accepts "USVIRGINISLANDS", but the spaced form "US
                    // VIRGIN ISLANDS" has no case and fails.
                    case "VI":
                    case "VIRGIN ISLANDS":
                    case "VIRGINISLANDS":
                    case "USVIRGINISLANDS":
                        result = State.VI;
                        break;
                    default:
                        success = false;
                        break;
                }
            }
            return success;
        }

        /// <summary>
        /// Always succeeds with the member name, such as "PR" for Puerto Rico.
        /// </summary>
        public static bool TryConvert(State value, [CanBeNull] out string result)
        {
            result = value.ToString();
            return true;
        }
    }
}
