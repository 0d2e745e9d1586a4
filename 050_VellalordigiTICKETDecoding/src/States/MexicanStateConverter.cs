/*
 * Maps Mexican state names and codes to State members and back. TryConvert(String) upper-cases its
 * input with the invariant culture and matches it against full names, names with spaces removed,
 * accented and unaccented spellings, and the short codes. The instance overrides and ConvertOrNull
 * all route through the two static TryConvert overloads, and the reverse direction uses the enum
 * member's name.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.States
{
	public class MexicanStateConverter : CustomTypeConverter<State>
	{
		/// <summary>
		/// Turns a State into text through TryConvert(State), which always succeeds.
		/// </summary>
		public override Boolean TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, State value, out String result)
		{
			return TryConvert(value, out result);
		}

		/// <summary>
		/// Parses text into a State through TryConvert(String).
		/// </summary>
		public override Boolean TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, String value, out State result)
		{
			return TryConvert(value, out result);
		}

		/// <summary>
		/// Returns null instead of a filler value when the text is not recognised, e.g. Texas gives
		/// null and nuevo leon gives NLE.
		/// </summary>
		public static State? ConvertOrNull(String value)
		{
			State? convertedValue = null;
			State tempValue;

			if (TryConvert(value, out tempValue))
			{
				convertedValue = tempValue;
			}

			return convertedValue;
		}

		public static Boolean TryConvert(String value, out State result)
		{
			Boolean success = false;
			// The out value has to be assigned. AK is only a filler and is left in place on every
			// failure, so callers must check the return value.
			result = State.AK;

			// Null or empty input fails without reaching the switch.
			if (!String.IsNullOrEmpty(value))
			{
				success = true;

				// Invariant upper-casing keeps accents, so méxico becomes MÉXICO and matches its
				// accented case. Matching is otherwise exact, so leading or trailing spaces or
				// extra punctuation fail.
				switch (value.ToUpperInvariant())
				{
					case "ÁGUASCALIENTE":
					case "AGUASCALIENTES":
					case "AGU": result = State.AGU; break;
						
					case "BAJA CALIFORNIA":
					case "BAJACALIFORNIA":
					case "BCN": result = State.BCN; break;
						
					case "BAJA CALIFORNIA DEL SUR":
					case "BAJACALIFORNIADELSUR":
					case "BAJA CALIFORNIA SUR":
					case "BAJACALIFORNIASUR":
					case "BCS": result = State.BCS; break;
						
					case "CAMPECHE":
					case "CAM": result = State.CAM; break;
						
					case "CHIHUAHUA":
					case "CHH": result = State.CHH; break;
						
					case "CHIAPAS":
					case "CHP": result = State.CHP; break;
					
					case "COAHUILA":
					case "COA": result = State.COA; break;

					case "COLIMA":
					case "COL" : result = State.COL; break;

					// The capital district is matched by the two-letter code DF rather than a
					// three-letter one.
					case "DISTRICTO FEDERAL":
					case "DISTRICTOFEDERAL":
					case "DF": result = State.DF; break;

					case "DURANGO":
					case "DUR": result = State.DUR; break;

					case "GUERRERO":
					case "GRO": result = State.GRO; break;

					case "GUANAJUATO":
					case "GUA": result = State.GUA; break;

					case "HIDALGO":
					case "HID": result = State.HID; break;

					case "JALISCO":
					case "JAL": result = State.JAL; break;

					case "MÉXICO":
					case "MEXICO":
					case "MEX": result = State.MEX; break;

					case "MICHOACÁN":
					case "MICHOACAN":
					case "MIC": result = State.MIC; break;

					case "MORELOS":
					case "MOR": result = State.MOR; break;

					case "NAYARIT":
					case "NAY": result = State.NAY; break;

					case "NUEVO LEÓN":
					case "NUEVOLEÓN":
					case "NUEVO LEON":
					case "NUEVOLEON":
					case "NLE": result = State.NLE; break;

					case "OAXACA":
					case "OAX": result = State.OAX; break;

					case "PUEBLA":
					case "PUE": result = State.PUE; break;

					case "QUERÉTARO":
					case "QUERETARO":
					case "QUE": result = State.QUE; break;

					case "QUINTANA ROO":
					case "QUINTANAROO":
					case "ROO": result = State.ROO; break;

					case "SINALOA":
					case "SIN": result = State.SIN; break;

					case "SAN LUIS POTOSÍ":
					case "SANLUISPOTOSÍ":
					case "SAN LUIS POTOSI":
					case "SANLUISPOTOSI":
					case "SLP": result = State.SLP; break;

					case "SONORA":
					case "SON": result = State.SON; break;

					case "TABASCO":
					case "TAB": result = State.TAB; break;

					case "TAMAULIPAS":
					case "TAM": result = State.TAM; break;

					case "TLAXCALA":
					case "TLA": result = State.TLA; break;

					case "VERA CRUZ":
					case "VERACRUZ":
					case "VER": result = State.VER; break;

					case "YUCATÁN":
					case "YUCATAN":
					case "YUC": result = State.YUC; break;

					case "ZACATECAS":
					case "ZAC": result = State.ZAC; break;

					// Unknown text clears success and leaves result at AK.
					default:
						success = false;
						break;
				}
			}

			return success;
		}

		/// <summary>
		/// Any State value converts, including members such as AK, and the result is the member
		/// name, e.g. NLE.
		/// </summary>
		public static Boolean TryConvert(State value, out String result)
		{
			result = value.ToString();
			return true;
		}
	}
}
