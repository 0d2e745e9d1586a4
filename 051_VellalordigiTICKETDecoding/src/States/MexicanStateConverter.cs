/*
 * Converts Mexican state names and three-letter codes to State values, and State values back to
 * their enum names. Text is only upper-cased before matching, so each name is listed with and
 * without spaces and, where it has them, with and without accents. Any other spacing, punctuation
 * or stray whitespace does not match. The type-converter overrides and ConvertOrNull delegate to
 * the two TryConvert overloads.
 */
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.States
{
	/// <summary>
	/// Converts a state name or common abbreviation to a State enum or an enum to
	/// a common abbreviated value.
	/// </summary>
	public class MexicanStateConverter : CustomTypeConverter<State>
	{
		#region CustomTypeConverter<State> Methods
		
		public override bool TryConvertFrom( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, State value,
		                                     out string result )
		{
			// Takes a State and yields its enum name; this never fails.
			return TryConvert( value, out result );
		}

		public override bool TryConvertTo( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, string value,
		                                   out State result )
		{
			return TryConvert( value, out result );
		}

		public static State? ConvertOrNull( string value )
		{
			// Null when the text is empty or is not a known state name or code.
			State? result = null;
			State temp;
			if( TryConvert( value, out temp ) )
			{
				result = temp;
			}
			return result;
		}

		public static bool TryConvert( string value, out State result )
		{
			var convertible = false;
			// State.AK is returned when conversion fails, so only the return value tells a miss
			// from a real result.
			result = State.AK;

			// Null or empty text returns false without entering the switch.
			if( string.IsNullOrEmpty( value ) == false )
			{
				convertible = true;
				// ToUpperInvariant also upper-cases accented letters, so méxico becomes MÉXICO and
				// matches its case.
				switch( value.ToUpperInvariant() )
				{
					case "ÁGUASCALIENTE":
					case "AGUASCALIENTES":
					case "AGU":
						result = State.AGU; // Aguascalientes
						break;

					// Switch cases match whole strings, so Baja California and Baja California Sur
					// cannot collide even though one name starts with the other.
					case "BAJA CALIFORNIA":
					case "BAJACALIFORNIA":
					case "BCN":
						result = State.BCN; // Baja California
						break;

					case "BAJA CALIFORNIA DEL SUR":
					case "BAJACALIFORNIADELSUR":
					case "BAJA CALIFORNIA SUR":
					case "BAJACALIFORNIASUR":
					case "BCS":
						result = State.BCS; // Baja California Sur
						break;

					case "CAMPECHE":
					case "CAM":
						result = State.CAM; // Campeche
						break;

					case "CHIHUAHUA":
					case "CHH":
						result = State.CHH; // Chihuahua
						break;

					case "CHIAPAS":					
					case "CHP":
						result = State.CHP; // Chiapas
						break;

					case "COAHUILA":
					case "COA":
						result = State.COA; // Coahuila
						break;

					case "COLIMA":
					case "COL":
						result = State.COL; // Colima
						break;
						
					case "DISTRICTO FEDERAL":
					case "DISTRICTOFEDERAL":
					case "DF":
						result = State.DF; // Districto Federal
						break;

					case "DURANGO":
					case "DUR":
						result = State.DUR; // Durango
						break;

					case "GUERRERO":
					case "GRO":
						result = State.GRO; // Guerrero
						break;

					// Each code is the enum name itself, for example GUA and GRO, so the string
					// produced by the reverse conversion converts back to the same value.
					case "GUANAJUATO":
					case "GUA":
						result = State.GUA; // Guanajuato
						break;

					case "HIDALGO":
					case "HID":
						result = State.HID; // Hidalgo
						break;

					case "JALISCO":
					case "JAL":
						result = State.JAL; // Jalisco
						break;

					// MEXICO and MÉXICO both map to MEX, so text typed without the accent still
					// converts.
					case "MÉXICO":
					case "MEXICO":
					case "MEX":
						result = State.MEX; // México
						break;

					case "MICHOACÁN":
					case "MICHOACAN":
					case "MIC":
						result = State.MIC; // Michoacán
						break;

					case "MORELOS":
					case "MOR":
						result = State.MOR; // Morelos
						break;

					case "NAYARIT":
					case "NAY":
						result = State.NAY; // Nayarit
						break;

					case "NUEVO LEÓN":
					case "NUEVOLEÓN":
					case "NUEVO LEON":
					case "NUEVOLEON":
					case "NLE":
						result = State.NLE; // Nuevo León
						break;

					case "OAXACA":
					case "OAX":
						result = State.OAX; // Oaxaca
						break;

					case "PUEBLA":
					case "PUE":
						result = State.PUE; // Puebla
						break;

					case "QUERÉTARO":
					case "QUERETARO":
					case "QUE":
						result = State.QUE; // Querétaro
						break;

					case "QUINTANA ROO":
					case "QUINTANAROO":
					case "ROO":
						result = State.ROO; // Quintana Roo
						break;

					case "SINALOA":
					case "SIN":
						result = State.SIN; // Sinaloa
						break;

					case "SAN LUIS POTOSÍ":						
					case "SANLUISPOTOSÍ":
					case "SAN LUIS POTOSI":
					case "SANLUISPOTOSI":
					case "SLP":
						result = State.SLP; // San Luis Potosí
						break;

					case "SONORA":
					case "SON":
						result = State.SON; // Sonora
						break;

					case "TABASCO":
					case "TAB":
						result = State.TAB; // Tabasco
						break;

					case "TAMAULIPAS":
					case "TAM":
						result = State.TAM; // Tamaulipas
						break;

					case "TLAXCALA":
					case "TLA":
						result = State.TLA; // Tlaxcala
						break;

					case "VERA CRUZ":
					case "VERACRUZ":
					case "VER":
						result = State.VER; // Vera Cruz
						break;

					case "YUCATÁN":
					case "YUCATAN":
					case "YUC":
						result = State.YUC; // Yucatán
						break;

					case "ZACATECAS":
					case "ZAC":
						result = State.ZAC; // Zacatecas
						break;

					// Any other text, including US codes such as CA, leaves the result at AK and
					// returns false.
					default:
						convertible = false;
						break;
				}
			}
			return convertible;
		}

		public static bool TryConvert(State value, out string result)
		{
			// Returns the enum name, so State.NLE gives NLE, which TryConvert(string) accepts
			// again.
			result = value.ToString();
			return true;
		}

	#endregion
	}
}
