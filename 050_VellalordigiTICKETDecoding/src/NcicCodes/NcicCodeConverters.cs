/*
 * Two converters between NCIC codes and text. Each writes the enum member's name. Each reads
 * either a descriptive name, matched by its position in a name table, or a member name, and gives
 * a fallback code when neither fits.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.NcicCodes
{
	/// <summary>
	/// Converter for NcicHairColorCode: the code itself or the colour's name; anything else gives
	/// XXX and false.
	/// </summary>
	public class NcicHairColorCodeConverter : CustomTypeConverter<NcicHairColorCode>
	{
		/// <summary>
		/// The position of each name is cast to the enum, so this order must follow the enum's
		/// underlying values: BROWN, at index 4, becomes (NcicHairColorCode)4.
		/// </summary>
		private static readonly string[] Names = { "UNKNOWN", "BALD", "BLACK", "BLOND", "BROWN", "GRAY", "RED", "SANDY", "WHITE", "BLUE", "GREEN", "ORANGE", "PINK", "PURPLE" };

		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, NcicHairColorCode value, out string result)
		{
			result = value.ToString();
			return true;
		}

		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out NcicHairColorCode result)
		{
			// Input is upper-cased before any match, so case is ignored; value must not be null.
			string text = value.ToUpperInvariant();
			// GREY and BLONDE are read as GRAY and BLOND: "Grey" becomes GREY, then GRAY, at index
			// 5.
			int index = Array.IndexOf(Names, text == "GREY" ? "GRAY" : text == "BLONDE" ? "BLOND" : text);
			if (index > -1)
			{
				result = (NcicHairColorCode)index;
				return true;
			}
			// Falls back to an enum member's own name, compared against the upper-cased text.
			if (Enum.TryParse(text, out result))
				return true;
			result = NcicHairColorCode.XXX;
			return false;
		}
	}

	/// <summary>
	/// Converter for NcicRaceCode: the code letter or the race's name; anything else gives U and
	/// false.
	/// </summary>
	public class NcicRaceCodeConverter : CustomTypeConverter<NcicRaceCode>
	{
		/// <summary>
		/// Same position-to-value rule: ASIAN, at index 1, becomes (NcicRaceCode)1; there are no
		/// alternate spellings here.
		/// </summary>
		private static readonly string[] Names = { "AMERICAN INDIAN", "ASIAN", "BLACK", "WHITE", "UNKNOWN" };

		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, NcicRaceCode value, out string result)
		{
			result = value.ToString();
			return true;
		}

		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out NcicRaceCode result)
		{
			string text = value.ToUpperInvariant();
			int index = Array.IndexOf(Names, text);
			if (index > -1)
			{
				result = (NcicRaceCode)index;
				return true;
			}
			if (Enum.TryParse(text, out result))
				return true;
			result = NcicRaceCode.U;
			return false;
		}
	}
}
