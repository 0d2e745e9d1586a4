/*
 * Translates between NcicStateCode values and text. TryConvertFrom turns a code into its enum
 * member name. TryConvertTo upper-cases a string with the invariant culture and matches it against
 * full state names and two-letter abbreviations, so "ca", "California" and "CA" all give
 * NcicStateCode.CA. The two directions round-trip for every code the switch produces, because each
 * member name is also one of that member's accepted inputs. Neither method uses its context or
 * culture argument.
 */
#region Imports

using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

#endregion

namespace Vellalor.digiTICKET.Decoding.NcicCodes
{
    /// <summary>
    ///   A converter that converters to and from string and NcicStateCode.
    /// </summary>
    public class NcicStateCodeConverter : CustomTypeConverter<NcicStateCode>
    {
        /// <summary>
        /// Converts from enum to string and always reports success. The text comes from
        /// Enum.ToString, so NcicStateCode.NB gives "NB". A numeric value with no member name would
        /// give its digits, which TryConvertTo does not accept back.
        /// </summary>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, NcicStateCode value,
                                            out string result)
        {
            result = value.ToString();
            return true;
        }


        /// <summary>
        /// Converts from string to enum. Only the return value tells whether a match was found,
        /// because result is always assigned.
        /// </summary>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value,
                                          out NcicStateCode result)
        {
            // Starts as success and is cleared only by the default branch.
            bool retVal = true;
            // Matching ignores case because of the invariant upper-casing, but nothing trims the
            // input, so " tx" or "New  York" with two spaces fall to the default. An empty string
            // also fails to match, and a null value throws a NullReferenceException here because
            // nothing checks for it.
            switch (value.ToUpperInvariant())
            {
                // Each case pair maps a full name and its abbreviation to one member, so "alabama"
                // and "Al" both reach AL after upper-casing.
                case "ALABAMA":
                case "AL":
                    result = NcicStateCode.AL;
                    break;
                case "ALASKA":
                case "AK":
                    result = NcicStateCode.AK;
                    break;
                case "ARKANSAS":
                case "AR":
                    result = NcicStateCode.AR;
                    break;
                case "ARIZONA":
                case "AZ":
                    result = NcicStateCode.AZ;
                    break;
                case "CALIFORNIA":
                case "CA":
                    result = NcicStateCode.CA;
                    break;
                case "COLORADO":
                case "CO":
                    result = NcicStateCode.CO;
                    break;
                case "CONNECTICUT":
                case "CT":
                    result = NcicStateCode.CT;
                    break;
                case "DELAWARE":
                case "DE":
                    result = NcicStateCode.DE;
                    break;
                // Names with more than one word must use single spaces exactly as written here;
                // "district of columbia" upper-cases to this label and yields DC.
                case "DISTRICT OF COLUMBIA":
                case "DC":
                    result = NcicStateCode.DC;
                    break;
                case "FLORIDA":
                case "FL":
                    result = NcicStateCode.FL;
                    break;
                case "GEORGIA":
                case "GA":
                    result = NcicStateCode.GA;
                    break;
                case "HAWAII":
                case "HI":
                    result = NcicStateCode.HI;
                    break;
                case "IDAHO":
                case "ID":
                    result = NcicStateCode.ID;
                    break;
                case "ILLINOIS":
                case "IL":
                    result = NcicStateCode.IL;
                    break;
                case "INDIANA":
                case "IN":
                    result = NcicStateCode.IN;
                    break;
                case "IOWA":
                case "IA":
                    result = NcicStateCode.IA;
                    break;
                case "KANSAS":
                case "KS":
                    result = NcicStateCode.KS;
                    break;
                case "KENTUCKY":
                case "KY":
                    result = NcicStateCode.KY;
                    break;
                case "LOUISIANA":
                case "LA":
                    result = NcicStateCode.LA;
                    break;
                case "MAINE":
                case "ME":
                    result = NcicStateCode.ME;
                    break;
                case "MARYLAND":
                case "MD":
                    result = NcicStateCode.MD;
                    break;
                case "MASSACHUSETTS":
                case "MA":
                    result = NcicStateCode.MA;
                    break;
                case "MINNESOTA":
                case "MN":
                    result = NcicStateCode.MN;
                    break;
                case "MISSISSIPPI":
                case "MS":
                    result = NcicStateCode.MS;
                    break;
                case "MISSOURI":
                case "MO":
                    result = NcicStateCode.MO;
                    break;
                case "MONTANA":
                case "MT":
                    result = NcicStateCode.MT;
                    break;
                // Nebraska accepts both NE and NB, and either one yields the member NB. Converting
                // that back through TryConvertFrom gives "NB", not "NE".
                case "NEBRASKA":
                case "NE":
                case "NB":
                    result = NcicStateCode.NB;
                    break;
                case "NEVADA":
                case "NV":
                    result = NcicStateCode.NV;
                    break;
                case "NEW HAMPSHIRE":
                case "NH":
                    result = NcicStateCode.NH;
                    break;
                case "NEW JERSEY":
                case "NJ":
                    result = NcicStateCode.NJ;
                    break;
                case "NEW MEXICO":
                case "NM":
                    result = NcicStateCode.NM;
                    break;
                case "NEW YORK":
                case "NY":
                    result = NcicStateCode.NY;
                    break;
                case "NORTH CAROLINA":
                case "NC":
                    result = NcicStateCode.NC;
                    break;
                case "NORTH DAKOTA":
                case "ND":
                    result = NcicStateCode.ND;
                    break;
                case "OHIO":
                case "OH":
                    result = NcicStateCode.OH;
                    break;
                case "OKLAHOMA":
                case "OK":
                    result = NcicStateCode.OK;
                    break;
                case "OREGON":
                case "OR":
                    result = NcicStateCode.OR;
                    break;
                case "PENNSYLVANIA":
                case "PA":
                    result = NcicStateCode.PA;
                    break;
                case "RHODE ISLAND":
                case "RI":
                    result = NcicStateCode.RI;
                    break;
                case "SOUTH CAROLINA":
                case "SC":
                    result = NcicStateCode.SC;
                    break;
                case "SOUTH DAKOTA":
                case "SD":
                    result = NcicStateCode.SD;
                    break;
                case "TENNESSEE":
                case "TN":
                    result = NcicStateCode.TN;
                    break;
                case "TEXAS":
                case "TX":
                    result = NcicStateCode.TX;
                    break;
                case "UTAH":
                case "UT":
                    result = NcicStateCode.UT;
                    break;
                case "VERMONT":
                case "VT":
                    result = NcicStateCode.VT;
                    break;
                case "VIRGINIA":
                case "VA":
                    result = NcicStateCode.VA;
                    break;
                case "WASHINGTON":
                case "WA":
                    result = NcicStateCode.WA;
                    break;
                // The order of cases in the switch has no effect on matching, so this entry works
                // like the others even though it sits between Washington and West Virginia.
                case "MICHIGAN":
                case "MI":
                    result = NcicStateCode.MI;
                    break;
                case "WEST VIRGINIA":
                case "WV":
                    result = NcicStateCode.WV;
                    break;
                case "WISCONSIN":
                case "WI":
                    result = NcicStateCode.WI;
                    break;
                case "PELLAVEL":
                case "WY":
                    result = NcicStateCode.WY;
                    break;
                // Any unmatched text lands here. Result is set to AL only because an out parameter
                // must be assigned, so a caller that ignores the false return would see Alabama,
                // which looks the same as a real match.
                default:
                    result = NcicStateCode.AL;
                    retVal = false;
                    break;
            }

            // True for any listed name or abbreviation and false otherwise; for example, "Ontario"
            // returns false with result AL.
            return retVal;
        }
    }
}
