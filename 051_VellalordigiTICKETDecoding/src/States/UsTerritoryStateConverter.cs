/*
 * Maps US territory and district codes and names to State values. Each accepts its two-letter
 * code, its full name, and, where the name has several words, the name with spaces removed.
 * Matching ignores case; the reverse direction returns the enum name.
 */
namespace Vellalor.digiTICKET.Decoding.States
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

	public class UsTerritoryStateConverter : CustomTypeConverter<State>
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
			State? result = null;
			State buffer;
			
			if(TryConvert(value, out buffer))
				result = buffer;
			
			return result;
		}
		
		public static bool TryConvert(string value, out State result)
		{
			var converted = false;
			// result is State.AK whenever conversion fails, so callers must rely on the return
			// value; ConvertOrNull turns failure into null.
			result = State.AK;
			
			if(!String.IsNullOrEmpty(value))
			{
				// converted starts as true and only the default branch clears it, so every listed
				// spelling succeeds without setting the flag again.
				converted = true;
				
				// Upper-casing with invariant rules makes "Guam", "guam" and "GUAM" match. Nothing
				// is trimmed, so " GU" or "PUERTO  RICO" with a double space fails.
				switch(value.ToUpperInvariant())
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
					
					case "VI":
					case "VIRGIN ISLANDS":
					case "VIRGINISLANDS":
					// Virgin Islands is the only entry with an extra spelling that carries a US
					// prefix.
					case "USVIRGINISLANDS":
						result = State.VI;
						break;
						
					default:
						converted = false;
						break;
				}
			}
			
			return converted;
		}

		/// <summary>
		/// Every State has a name, so this direction cannot fail and always returns true.
		/// </summary>
		public static bool TryConvert(State value, out string result)
		{
			result = value.ToString();
			return true;
		}
	}
}
