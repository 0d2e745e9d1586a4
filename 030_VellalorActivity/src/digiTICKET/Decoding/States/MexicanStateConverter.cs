/*
 * Recognizes Mexican state names, with or without accents and spaces, and their codes, in any
 * letter case, and turns them into State values; the reverse direction writes a State as its enum
 * name. The type-converter overrides forward to the static TryConvert overloads, and ConvertOrNull
 * wraps the string overload as a nullable. StateConverter tries this converter last, after the
 * Canadian, US and US territory ones, so text that any of those accepts never reaches it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.Activity.digiTICKET.Decoding.States
{
    public class MexicanStateConverter : CustomTypeConverter<State>
    {
        #region Methods

        /// <summary>
        /// Writes a State as its enum name through the static overload; this direction cannot fail.
        /// </summary>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, State value, out string result)
        {
            return TryConvert(value, out result);
        }

        /// <summary>
        /// Reads text into a State through the static overload, returning false for null, empty or
        /// unknown text.
        /// </summary>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out State result)
        {
            return TryConvert(value, out result);
        }

        /// <summary>
        /// Returns null wherever TryConvert returns false, so the State.AK fallback never reaches
        /// the caller.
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

        /// <summary>
        /// Matching is exact after upper-casing: only the spellings listed in the cases below are
        /// recognized, with no trimming and no partial matches.
        /// </summary>
        public static bool TryConvert(string value, out State result)
        {
            bool conversionStatus = false;
            // Left in place when no case matches; only the returned flag distinguishes success
            // from failure.
            result = State.AK;

            // Null and empty text skip the switch and return false straight away.
            if (!String.IsNullOrEmpty(value))
            {
                conversionStatus = true;
                // ToUpperInvariant also upper-cases accented letters, so "Nuevo León" becomes
                // "NUEVO LEÓN" and matches; unaccented forms are listed as separate cases because
                // the comparison does not fold accents.
                switch (value.ToUpperInvariant())
                {
                    // Accepts the accented singular form and the unaccented plural form; the
                    // unaccented singular "Aguascaliente" matches neither and returns false.
                    case "ÁGUASCALIENTE":
                    case "AGUASCALIENTES":
                    case "AGU":
                        result = State.AGU;
                        break;

                    // Each multi-word name appears once with single spaces and once with every
                    // space removed, so "Baja  California" with two spaces matches neither.
                    case "BAJA CALIFORNIA":
                    case "BAJACALIFORNIA":
                    case "BCN":
                        result = State.BCN;
                        break;

                    // The forms with and without "DEL" all lead to State.BCS.
                    case "BAJA CALIFORNIA DEL SUR":
                    case "BAJACALIFORNIADELSUR":
                    case "BAJA CALIFORNIA SUR":
                    case "BAJACALIFORNIASUR":
                    case "BCS":
                        result = State.BCS;
                        break;

                    case "CAMPECHE":
                    case "CAM":
                        result = State.CAM;
                        break;

                    case "CHIHUAHUA":
                    case "CHH":
                        result = State.CHH;
                        break;

                    case "CHIAPAS":
                    case "CHP":
                        result = State.CHP;
                        break;

                    case "COAHUILA":
                    case "COA":
                        result = State.COA;
                        break;

                    case "COLIMA":
                    case "COL":
                        result = State.COL;
                        break;

                    // Recognized by this spelling, its joined form, or DF, which is the only
                    // two-letter code this converter accepts.
                    case "DISTRICTO FEDERAL":
                    case "DISTRICTOFEDERAL":
                    case "DF":
                        result = State.DF;
                        break;

                    case "DURANGO":
                    case "DUR":
                        result = State.DUR;
                        break;

                    case "GUERRERO":
                    case "GRO":
                        result = State.GRO;
                        break;

                    case "GUANAJUATO":
                    case "GUA":
                        result = State.GUA;
                        break;

                    case "HIDALGO":
                    case "HID":
                        result = State.HID;
                        break;

                    case "JALISCO":
                    case "JAL":
                        result = State.JAL;
                        break;

                    // MÉXICO and MEXICO lead to the state value MEX.
                    case "MÉXICO":
                    case "MEXICO":
                    case "MEX":
                        result = State.MEX;
                        break;

                    case "MICHOACÁN":
                    case "MICHOACAN":
                    case "MIC":
                        result = State.MIC;
                        break;

                    case "MORELOS":
                    case "MOR":
                        result = State.MOR;
                        break;

                    case "NAYARIT":
                    case "NAY":
                        result = State.NAY;
                        break;

                    // Four spellings cover both choices of accent and of spacing, and all lead to
                    // State.NLE.
                    case "NUEVO LEÓN":
                    case "NUEVOLEÓN":
                    case "NUEVO LEON":
                    case "NUEVOLEON":
                    case "NLE":
                        result = State.NLE;
                        break;

                    case "OAXACA":
                    case "OAX":
                        result = State.OAX;
                        break;

                    case "PUEBLA":
                    case "PUE":
                        result = State.PUE;
                        break;

                    case "QUERÉTARO":
                    case "QUERETARO":
                    case "QUE":
                        result = State.QUE;
                        break;

                    case "QUINTANA ROO":
                    case "QUINTANAROO":
                    case "ROO":
                        result = State.ROO;
                        break;

                    case "SINALOA":
                    case "SIN":
                        result = State.SIN;
                        break;

                    // Same pattern as Nuevo León: accented and unaccented, spaced and joined, plus
                    // the code SLP.
                    case "SAN LUIS POTOSÍ":
                    case "SANLUISPOTOSÍ":
                    case "SAN LUIS POTOSI":
                    case "SANLUISPOTOSI":
                    case "SLP":
                        result = State.SLP;
                        break;

                    case "SONORA":
                    case "SON":
                        result = State.SON;
                        break;

                    case "TABASCO":
                    case "TAB":
                        result = State.TAB;
                        break;

                    case "TAMAULIPAS":
                    case "TAM":
                        result = State.TAM;
                        break;

                    case "TLAXCALA":
                    case "TLA":
                        result = State.TLA;
                        break;

                    // Both the spaced and the joined spelling are listed.
                    case "VERA CRUZ":
                    case "VERACRUZ":
                    case "VER":
                        result = State.VER;
                        break;

                    case "YUCATÁN":
                    case "YUCATAN":
                    case "YUC":
                        result = State.YUC;
                        break;

                    case "ZACATECAS":
                    case "ZAC":
                        result = State.ZAC;
                        break;

                    // Any other non-empty text turns the success flag back to false, and the
                    // result stays State.AK.
                    default:
                        conversionStatus = false;
                        break;
                }
            }

            return conversionStatus;
        }

        /// <summary>
        /// Always returns true; the text is the enum member name, e.g. State.NLE gives "NLE".
        /// </summary>
        public static bool TryConvert(State value, out string result)
        {
            result = value.ToString();
            return true;
        }

        #endregion
    }
}
