/*
 * Recognizes Canadian province and territory names or two-letter codes, in any letter case, and
 * turns them into State values; the reverse direction writes a State as its enum name. Both
 * type-converter overrides forward to the static TryConvert overloads, and ConvertOrNull wraps the
 * string overload in a nullable result. StateConverter tries this string overload first, before
 * the US, US territory and Mexican converters.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.Activity.digiTICKET.Decoding.States
{
    public class CanadianProvinceStateConverter : CustomTypeConverter<State>
    {
        #region Methods

        /// <summary>
        /// Turns a State into text through the static State overload, so the result is the enum
        /// name and the call cannot fail.
        /// </summary>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, State value, out string result)
        {
            return TryConvert(value, out result);
        }

        /// <summary>
        /// Turns text into a State through the static string overload, returning false for null,
        /// empty or unrecognized text.
        /// </summary>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out State result)
        {
            return TryConvert(value, out result);
        }

        /// <summary>
        /// Gives null instead of the State.AK fallback when the text is not recognized, so the
        /// caller needs no separate success flag.
        /// </summary>
        public static State? ConvertOrNull(string value)
        {
            State? state = null;
            if (TryConvert(value, out State convertedState))
            {
                state = convertedState;
            }

            return state;
        }

        public static bool TryConvert(string value, out State result)
        {
            bool conversionStatus = false;
            // Fallback that stays in place whenever conversion fails; only the return value tells
            // a real State.AK from a failure.
            result = State.AK;

            if (!String.IsNullOrEmpty(value))
            {
                conversionStatus = true;
                // Upper-casing with the invariant culture makes matching case-insensitive, e.g.
                // "Nova scotia" becomes "NOVA SCOTIA" and yields State.NS. Surrounding spaces are
                // not trimmed, so " ON" fails.
                switch (value.ToUpperInvariant())
                {
                    case "AB":
                    case "ALBERTA":
                        result = State.AB;
                        break;

                    // Multi-word names are accepted with single spaces and with every space
                    // removed; any other spacing falls to the default case.
                    case "BC":
                    case "BRITISH COLUMBIA":
                    case "BRITISHCOLUMBIA":
                        result = State.BC;
                        break;

                    case "MB":
                    case "MANITOBA":
                        result = State.MB;
                        break;

                    case "NB":
                    case "NEW BRUNSWICK":
                    case "NEWBRUNSWICK":
                        result = State.NB;
                        break;

                    case "NS":
                    case "NOVA SCOTIA":
                    case "NOVASCOTIA":
                        result = State.NS;
                        break;

                    case "NL":
                    case "NEWFOUNDLAND AND LABRADOR":
                    case "NEWFOUNDLANDANDLABRADOR":
                        result = State.NL;
                        break;

                    case "NT":
                    case "NORTHWEST TERRITORIES":
                    case "NORTHWESTTERRITORIES":
                        result = State.NT;
                        break;

                    case "NU":
                    case "NUNAVUT":
                        result = State.NU;
                        break;

                    case "ON":
                    case "ONTARIO":
                        result = State.ON;
                        break;

                    case "PE":
                    case "PRINCE EDWARD ISLAND":
                    case "PRINCEEDWARDISLAND":
                        result = State.PE;
                        break;

                    case "QC":
                    case "QUEBEC":
                        result = State.QC;
                        break;

                    case "SK":
                    case "SASKATCHEWAN":
                        result = State.SK;
                        break;

                    // YT and YK both lead to the same State.YT value.
                    case "YT":
                    case "YK":
                    case "YUKON":
                        result = State.YT;
                        break;

                    default:
                        conversionStatus = false;
                        break;
                }
            }

            return conversionStatus;
        }

        /// <summary>
        /// Always returns true; an enum value with no named member would come out as its number.
        /// </summary>
        public static bool TryConvert(State value, out string result)
        {
            result = value.ToString();
            return true;
        }

        #endregion
    }
}
