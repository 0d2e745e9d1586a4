/*
 * Maps Canadian province and territory abbreviations or full names, in any letter case, to State
 * values, and maps a State back to its enum name. Multi-word full names match with or without
 * their spaces, and both "YT" and "YK" give YT. The type-converter overrides only delegate to the
 * static TryConvert overloads. ConvertOrNull wraps the string direction as a nullable result.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.States
{
	public class CanadianProvinceStateConverter
		: CustomTypeConverter<State>
	{
		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, State value, out string result)
		{
			return TryConvert(value, out result);
		}

		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out State result)
		{
			return TryConvert(value, out result);
		}

		public static State? ConvertOrNull(string value)
		{
			State? result = default(State?);
			State state;
			if (TryConvert(value, out state))
			{
				result = state;
			}

			return result;
		}

		public static bool TryConvert(string value, out State result)
		{
			bool convertOccurred = false;
			// On failure the out value is State.AK rather than a neutral value, so callers must
			// check the return flag; ConvertOrNull does this and returns null instead.
			result = State.AK;

			if (!string.IsNullOrEmpty(value))
			{
				convertOccurred = true;
				// Matching uses the invariant upper case, so "Nova Scotia" and "novascotia" both
				// reach NS. Surrounding whitespace is not trimmed, so " ON" falls to default.
				switch (value.ToUpperInvariant())
				{
					case "AB":
					case "ALBERTA":	
						result = State.AB;
						break;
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
					case "YT":
					case "YK":
					case "YUKON":
						result = State.YT;
						break;
					default:
						convertOccurred = false;
						break;

				}
			}

			return convertOccurred;
		}

		public static bool TryConvert(State value, out string result)
		{
			// The reverse direction always succeeds and returns the enum name, e.g. State.QC gives
			// "QC".
			result = value.ToString();
			return true;		
		}

	}

}
