using System;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Decoding.NcicCodes
{
	/// <summary>
	/// Converter for NcicEyeColorCode to/from accepted values.
	/// </summary>
	public class NcicEyeColorCodeConverter : CustomTypeConverter<NcicEyeColorCode>
	{
		/// <summary>
		/// Converts from a NcicEyeColorCode into its valid string value or NULL if the
		/// value is invalid.
		/// </summary>
		/// <param name="context">Context for the conversion.</param>
		/// <param name="culture">Culture for the conversion.</param>
		/// <param name="value">Value to be returned or NULL.</param>
		/// <param name="result">Result of the conversion.</param>
		/// <returns>Value is not NULL.</returns>
		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, NcicEyeColorCode value, out string result)
		{
			// Gives the enum member name, e.g. BLU becomes "BLU", which TryConvertTo maps back to
			// BLU. Returns true for every value, including XXX.
			result = value.ToString();

			return true;
		}

		/// <summary>
		/// Converts a string representing a NcicEyeColorCode into its enumerated value,
		/// NcicEyeColorCode.XXX if the value is invalid.
		/// </summary>
		/// <param name="context">Context for the conversion.</param>
		/// <param name="culture">Culture for the conversion.</param>
		/// <param name="value">Value to be returned or NULL.</param>
		/// <param name="result">Result of the conversion.</param>
		/// <returns>Value is not NcicEyeColorCode.XXX.</returns>
		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out NcicEyeColorCode result)
		{
			bool convertable = true;

			// Matching is case-insensitive and culture-independent. Surrounding spaces are not
			// trimmed, so " BLUE" falls to default. A null value throws here.
			switch (value.ToUpperInvariant())
			{
				// Explicit unknown spellings give XXX and return true. Only the default case below
				// returns false for XXX.
				case "UNKNOWN":
				case "UNK":
				case "XXX":
					result = NcicEyeColorCode.XXX;
					break;

				case "BLACK":
				case "BLA":
				case "BLK":
					result = NcicEyeColorCode.BLK;
					break;

				case "BLUE":
				case "BLE":
				case "BLU":
					result = NcicEyeColorCode.BLU;
					break;

				case "BROWN":
				case "BRN":
				case "BRW":
				case "BRO":
					result = NcicEyeColorCode.BRO;
					break;

				case "GRAY":
				case "GREY":
				case "GRA":
				case "GRY":
					result = NcicEyeColorCode.GRY;
					break;

				case "GREEN":
				case "GRE":
				case "GRN":
					result = NcicEyeColorCode.GRN;
					break;

				case "HAZEL":
				case "HZL":
				case "HAZ":
					result = NcicEyeColorCode.HAZ;
					break;

				case "MAROON":
				case "MAR":
					result = NcicEyeColorCode.MAR;
					break;

				case "PINK":
				case "PIN":
				case "PNK":
					result = NcicEyeColorCode.PNK;
					break;

				case "MULTICOLORED":
				// Only the exact hyphenated form matches. Other spacings such as "MULTI COLORED"
				// fall to default.
				case "MULTI-COLORED":
				case "MCL":
				case "MUL":
					result = NcicEyeColorCode.MUL;
					break;

				// An unrecognised text also yields XXX but returns false, so callers must read the
				// return value to tell it apart from an explicit "UNKNOWN".
				default:
					result = NcicEyeColorCode.XXX;
					convertable = false;
					break;
			}

			return convertable;
		}
	}
}
