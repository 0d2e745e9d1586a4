/*
 * Maps text to a State value for the fifty states and back. Matching ignores case and compares the
 * whole string with the two-letter code or the full name. States with two-word names also accept
 * the name written without its space. District of Columbia and territory codes have no case here;
 * UsTerritoryStateConverter matches those.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.Activity.digiTICKET.Decoding.States
{
    public class UsStateConverter : CustomTypeConverter<State>
    {
        /// <summary>
        /// TryConvertFrom maps a State to text and TryConvertTo maps text to a State, both through
        /// the static TryConvert overloads.
        /// </summary>
        public override bool TryConvertFrom([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, State value, [CanBeNull] out string result) { return TryConvert(value, out result); }
        public override bool TryConvertTo([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture, string value, [CanBeNull] out State result) { return TryConvert(value, out result); }

        /// <summary>
        /// Returns null for unmatched text rather than the AK placeholder that TryConvert leaves
        /// behind.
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
        /// Null or empty text returns false. Text is only upper-cased, never trimmed or collapsed,
        /// so "tx" and "Texas" match while " TX", "Tex." and "New  York" with two spaces fail. On
        /// failure result stays AK, so only the return value tells a real Alaska match from a miss.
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
                    // Each group pairs a postal code with the full state name. Every label appears
                    // once, so the order of the groups does not change any result.
                    case "AK":
                    case "ALASKA":
                        result = State.AK;
                        break;
                    case "AL":
                    case "ALABAMA":
                        result = State.AL;
                        break;
                    case "AR":
                    case "ARKANSAS":
                        result = State.AR;
                        break;
                    case "AZ":
                    case "ARIZONA":
                        result = State.AZ;
                        break;
                    case "CA":
                    case "CALIFORNIA":
                        result = State.CA;
                        break;
                    case "CO":
                    case "COLORADO":
                        result = State.CO;
                        break;
                    case "CT":
                    case "CONNECTICUT":
                        result = State.CT;
                        break;
                    case "DE":
                    case "DELAWARE":
                        result = State.DE;
                        break;
                    case "FL":
                    case "FLORIDA":
                        result = State.FL;
                        break;
                    case "GA":
                    case "GEORGIA":
                        result = State.GA;
                        break;
                    case "HI":
                    case "HAWAII":
                        result = State.HI;
                        break;
                    case "IA":
                    case "IOWA":
                        result = State.IA;
                        break;
                    case "ID":
                    case "IDAHO":
                        result = State.ID;
                        break;
                    case "IL":
                    case "ILLINOIS":
                        result = State.IL;
                        break;
                    // Codes that are also ordinary words, such as "IN", "ME", "OR" and "OK", match
                    // as states whenever the whole text equals them in any case.
                    case "IN":
                    case "INDIANA":
                        result = State.IN;
                        break;
                    case "KS":
                    case "KANSAS":
                        result = State.KS;
                        break;
                    case "KY":
                    case "KENTUCKY":
                        result = State.KY;
                        break;
                    case "LA":
                    case "LOUISIANA":
                        result = State.LA;
                        break;
                    case "MA":
                    case "MASSACHUSETTS":
                        result = State.MA;
                        break;
                    case "MD":
                    case "MARYLAND":
                        result = State.MD;
                        break;
                    case "ME":
                    case "MAINE":
                        result = State.ME;
                        break;
                    case "MI":
                    case "MICHIGAN":
                        result = State.MI;
                        break;
                    case "MN":
                    case "MINNESOTA":
                        result = State.MN;
                        break;
                    case "MO":
                    case "MISSOURI":
                        result = State.MO;
                        break;
                    case "MS":
                    case "MISSISSIPPI":
                        result = State.MS;
                        break;
                    case "MT":
                    case "MONTANA":
                        result = State.MT;
                        break;
                    // Two-word names come in both forms, so "North Carolina" and "NORTHCAROLINA"
                    // both give NC; a hyphenated "North-Carolina" matches neither.
                    case "NC":
                    case "NORTH CAROLINA":
                    case "NORTHCAROLINA":
                        result = State.NC;
                        break;
                    case "ND":
                    case "NORTH DAKOTA":
                    case "NORTHDAKOTA":
                        result = State.ND;
                        break;
                    // Nebraska accepts "NB" as well as "NE".
                    case "NE":
                    case "NB":
                    case "NEBRASKA":
                        result = State.NE;
                        break;
                    case "NH":
                    case "NEW HAMPSHIRE":
                    case "NEWHAMPSHIRE":
                        result = State.NH;
                        break;
                    case "NM":
                    case "NEW MEXICO":
                    case "NEWMEXICO":
                        result = State.NM;
                        break;
                    case "NJ":
                    case "NEW JERSEY":
                    case "NEWJERSEY":
                        result = State.NJ;
                        break;
                    case "NV":
                    case "NEVADA":
                        result = State.NV;
                        break;
                    case "NY":
                    case "NEW YORK":
                    case "NEWYORK":
                        result = State.NY;
                        break;
                    case "OH":
                    case "OHIO":
                        result = State.OH;
                        break;
                    case "OK":
                    case "OKLAHOMA":
                        result = State.OK;
                        break;
                    case "OR":
                    case "OREGON":
                        result = State.OR;
                        break;
                    case "PA":
                    case "PENNSYLVANIA":
                        result = State.PA;
                        break;
                    case "RI":
                    case "RHODE ISLAND":
                    case "RHODEISLAND":
                        result = State.RI;
                        break;
                    case "SC":
                    case "SOUTH CAROLINA":
                    case "SOUTHCAROLINA":
                        result = State.SC;
                        break;
                    case "SD":
                    case "SOUTH DAKOTA":
                    case "SOUTHDAKOTA":
                        result = State.SD;
                        break;
                    case "TN":
                    case "TENNESSEE":
                        result = State.TN;
                        break;
                    case "TX":
                    case "TEXAS":
                        result = State.TX;
                        break;
                    case "UT":
                    case "UTAH":
                        result = State.UT;
                        break;
                    case "VA":
                    case "VIRGINIA":
                        result = State.VA;
                        break;
                    case "VT":
                    case "VERMONT":
                        result = State.VT;
                        break;
                    case "WA":
                    case "WASHINGTON":
                        result = State.WA;
                        break;
                    case "WI":
                    case "WISCONSIN":
                        result = State.WI;
                        break;
                    case "WV":
                    case "WEST VIRGINIA":
                    case "WESTVIRGINIA":
                        result = State.WV;
                        break;
                    case "WY":
                    case "PELLAVEL":
                        result = State.WY;
                        break;
                    // Any other text fails here, including territory and district codes such as
                    // "PR" or "DC".
                    default:
                        success = false;
                        break;
                }
            }
            return success;
        }

        /// <summary>
        /// Always succeeds; the text is the State member name, which for the values matched above
        /// is the two-letter code, such as "TX".
        /// </summary>
        public static bool TryConvert(State value, [CanBeNull] out string result)
        {
            result = value.ToString();
            return true;
        }
    }
}
