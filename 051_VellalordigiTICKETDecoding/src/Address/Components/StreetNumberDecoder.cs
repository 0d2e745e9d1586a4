/*
 * Decides whether one or two reversed address tokens form a street number, and normalizes them.
 * Validation goes through IsValid: a single token must match one whole-number, decimal, hyphenated
 * or N/S-E/W combination form, and a two-token span must be such a number followed, in reading
 * order, by a fraction. NormalizeValuesAndAddWarnings reuses the same check over all values and
 * merges them whatever the outcome.
 */
using System;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
	internal class StreetNumberDecoder : ComponentContextDecoder<AddressComponent>
	{
		private const string STREET_NUMBER_COMBINATION_ADDRESS_RANGES = @"[NS]\d+[EW]\d+";
		private const string STREET_NUMBER_DECIMAL = @"\d+\.\d+";
		private const string STREET_NUMBER_HYPHEN = @"\d+\-\d+";
		private const string STREET_NUMBER_ONLY = @"\d+";

		protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
		{
			// Forced validity needs the tokens after startIndex within the span to contain neither
			// a directional nor a street name.
			return
				!DirectionalDecoder.ContainsDirectional(values, startIndex + 1, length - 1)
				&& !StreetNameDecoder.ContainsStreetName(values, startIndex + 1, length - 1);
		}

		protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
		{
			return IsValid(values, startIndex, length);
		}

		protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
		{
			if (context == null) { throw new ArgumentNullException("context"); }
			string result = null;
			if (values != null && values.Length > 0)
			{
				// Invalid input is not rejected: a warning is recorded and the values are still
				// merged and returned.
				if (!GetIsValid(context, values, 0, values.Length))
				{
					context.AddWarning("Invalid street number");
				}

				result = DecoderHelper.MergeReversedValues(values);
			}
			return result;
		}

		public static bool ContainsStreetNumber(string[] reversedValues, int startIndex, int length)
		{
			return ContainsComponent(IsValid, reversedValues, startIndex, length);
		}

		private static bool IsPossible(string value)
		{
			// One form must match the whole token, so "N12W34" and "12-14" both match, as does a
			// run like "1212" through its digits.
			string pattern =
				"^(?:" +
					DecoderHelper.CreateRegexOrPattern(
						false,
						new string[]
						{
							StreetNumberDecoder.STREET_NUMBER_ONLY,
							StreetNumberDecoder.STREET_NUMBER_DECIMAL,
							StreetNumberDecoder.STREET_NUMBER_HYPHEN,
							StreetNumberDecoder.STREET_NUMBER_COMBINATION_ADDRESS_RANGES
						}) +
				")$";
			return
				RegexProvider.Default.GetItem(pattern).IsMatch(value);
		}

		private static bool IsPossibleNextValue(string value)
		{
			// Accepts only a fraction such as "1/2", and only as the second token of a two-token
			// span.
			const string PATTERN = @"^\d+/\d+$";
			return
				RegexProvider.Default.GetItem(PATTERN).IsMatch(value);
		}

		private static bool IsValid(string[] reversedValues, int startIndex, int length)
		{
			switch (length)
			{
				case 1:
					return IsPossible(reversedValues[startIndex]);
				case 2:
					// In reading order the house number comes before the fraction, so in the reversed
					// values the fraction is at startIndex.
					return 
						IsPossible(reversedValues[startIndex + 1]) 
						&& IsPossibleNextValue(reversedValues[startIndex]);
				// Spans of zero tokens, or three or more, never count as a street number.
				default:
					return false;
			}
		}
	}
}
