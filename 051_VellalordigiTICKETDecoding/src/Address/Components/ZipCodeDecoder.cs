/*
 * Decides whether a run of address tokens is a zip code, and turns the accepted tokens into a
 * normalized zip string with warnings. A token qualifies when it is all digits, or two digit runs
 * joined by one hyphen, and the lookup table knows it. A range is forced to be the zip only when
 * it holds a zip but the state and city checks find nothing in it. Normalization merges the tokens
 * in reverse, strips hyphens, pads to five digits and checks the length before the lookup.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
	/// <summary>
	/// Decodes the zip code component of an address.
	/// </summary>
	internal class ZipCodeDecoder : ComponentContextDecoder<AddressComponent>
	{
		#region DecoderWithContext<AddressComponent> Methods

		protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
		{
			// Force-valid needs a zip somewhere in the range and rules out any range that the
			// state or city checks also claim, so ambiguous ranges are left to normal validation.
			return ContainsZip(values, startIndex, length)
					&& !StateDecoder.ContainsState(values, startIndex, length)
					&& !CityDecoder.ContainsCity(values, startIndex, length);
		}

		protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
		{
			return length == 1 && IsValid(values[startIndex]);
		}

		protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
		{
			if(context == null)
			{
				throw new ArgumentNullException("context");
			}

			string result = null;

			if(values != null && values.Length > 0)
			{
				if(values.Length > 1)
				{
					context.AddWarning("Invalid zip code components");
				}
				// Hyphens are removed, so 12345-6789 becomes 123456789, a nine-digit value.
				result = DecoderHelper.MergeReversedValues(values).Replace("-", string.Empty);

				// Left padding restores leading zeros, so 501 becomes 00501.
				if(result.Length < 5)
				{
					result = new string('0', 5 - result.Length) + result;
				}

				switch(result.Length)
				{
					case 5:
					case 9:
						break;
					default:
						context.AddWarning("Invalid zip code length");
						break;
				}

				// The lookup runs only when the context carries no warning at all, including the
				// ones just added, and it checks only the first five digits.
				if(!context.Warnings.Any())
				{
					if(!CityStateZipLookup.ZipCodeExists(result.Substring(0, 5)))
					{
						context.AddWarning("Not a known zip code");
					}
				}
			}

			return result;
		}

		#endregion

		#region Methods

		private static bool ContainsZip(string[] reversedValues, int startIndex, int length)
		{
			return ContainsComponent(IsValid, reversedValues, startIndex, length);
		}

		#endregion

		#region IsValid static

		#region Static routines

		private static bool IsPossible(string value)
		{
			return ZipCodeMatch.IsMatch(value);
		}

		private static bool IsValid(string[] values, int startIndex, int length)
		{
			return length == 1
					&& IsPossible(values[startIndex])
					&& CityStateZipLookup.ZipCodeExists(values[startIndex]);
		}

		private static bool IsValid(string value)
		{
			return IsPossible(value) && CityStateZipLookup.ZipCodeExists(value);
		}

		#endregion

		#region Static Properties

		#region ZipCodeMatch

		private static Regex ZipCodeMatch
		{
			get { return RegexProvider.Default.GetItem(@"^(?:\d+|\d+-\d+)$", RegexOptions.Singleline); }
		}

		#endregion

		#endregion

		#endregion

	}
}
