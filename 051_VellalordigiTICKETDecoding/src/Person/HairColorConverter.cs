/*
 * Maps free-text hair color entries to HairColor values and back. Input is first reduced to its
 * letters and upper-cased, then matched against full names and short codes. The reverse direction
 * returns the enum name. The type-converter overrides and ConvertOrNull are thin wrappers over the
 * two TryConvert overloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.Person
{
	/// <summary>
	/// Converts a hair color or a common string representation to a HairColor enum.
	/// </summary>
	public class HairColorConverter : CustomTypeConverter<HairColor>
	{
		#region CustomTypeConverter<HairColor> Methods
		
		/// <summary>
		/// Takes a HairColor and yields its string form; this always succeeds.
		/// </summary>
		public override bool TryConvertFrom( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, HairColor value,
		                                     out string result )
		{
			return TryConvert( value, out result );
		}

		public override bool TryConvertTo( System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, string value,
		                                   out HairColor result )
		{
			return TryConvert( value, out result );
		}

		public static HairColor? ConvertOrNull( string value )
		{
			// Null means the text matched no known color.
			HairColor? result = null;
			HairColor temp;
			if( TryConvert( value, out temp ) )
			{
				result = temp;
			}
			return result;
		}

		/// <summary>
		/// Drops every character that is not a letter, so Red/Auburn becomes RedAuburn and BLK.
		/// becomes BLK.
		/// </summary>
		private static string Normalize(IEnumerable<char> value)
		{
			var characters = new List<char>();

			foreach(var item in value)
			{
				if(Char.IsLetter(item))
				{
					characters.Add(item);
				}
			}
			return new string(characters.ToArray());
		}

		public static bool TryConvert( string value, out HairColor result )
		{
			var convertible = false;
			// Bald only fills the out value when the return is false. Callers must check the
			// return value, because Bald is also a real result.
			result = HairColor.Bald;

			if( string.IsNullOrEmpty( value ) == false )
			{
				convertible = true;
				// Text with no letters, such as 123, normalizes to an empty string and falls to
				// the default case.
				switch( Normalize(value).ToUpperInvariant() )
				{
					case "BALD":
					case "BAL":
						result = HairColor.Bald;
						break;

					case "BLACK":
					case "BLK":
					case "BLA":
						result = HairColor.Black;
						break;

					case "BLN":
					case "BLO":
					case "BLOND":
					case "BLONDE":
					case "BLD":
						result = HairColor.Blond;
						break;

					case "BROWN":
					case "BRO":
					case "BRN":
						result = HairColor.Brown;
						break;

					case "GRAY":
					case "GRY":
					case "GRA":
						result = HairColor.Gray;
						break;

					// REDAUBURN comes from inputs like Red-Auburn or Red/Auburn once the
					// separators are stripped.
					case "REDAUBURN":
					case "RED":
					case "AUBURN":
						result = HairColor.RedAuburn;
						break;

					case "SANDY":
					case "SDY":
					case "SAN":
						result = HairColor.Sandy;
						break;

					case "WHITE":
					case "WHI":
					case "WHT":
						result = HairColor.White;
						break;

					case "BLUE":
					case "BLU":
						result = HairColor.Blue;
						break;

					case "GREEN":
					case "GRN":
					case "GRE":
						result = HairColor.Green;
						break;

					case "ORANGE":
					case "ORN":
					case "ORG":
					case "OGE":
						result = HairColor.Orange;
						break;

					case "PINK":
					case "PNK":
					case "PIN":
						result = HairColor.Pink;
						break;

					case "PURPLE":
					case "PUR":
					case "PRP":
						result = HairColor.Purple;
						break;

					default:
						convertible = false;
						break;
				}
			}
			return convertible;
		}

		public static bool TryConvert(HairColor value, out string result)
		{
			// Uses the enum name, so HairColor.RedAuburn becomes RedAuburn, which converts back
			// through the REDAUBURN case.
			result = value.ToString();
			return true;
		}

	#endregion
	}
}
