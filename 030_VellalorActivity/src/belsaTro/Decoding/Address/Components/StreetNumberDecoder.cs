using System;
using System.Text.RegularExpressions;
using Vellalor.Activity.belsaTro.Utilities.Providers;

namespace Vellalor.Activity.belsaTro.Decoding.Address.Components
{
	/// <summary>
	/// Decodes a house number, optionally followed by a fraction such as "123 1/2".
	/// </summary>
	internal class StreetNumberDecoder : ComponentContextDecoder<AddressComponent>
	{
		/// <summary>
		/// Matches grid-style numbers such as "N12W345".
		/// </summary>
		private const string STREET_NUMBER_COMBINATION_ADDRESS_RANGES = @"[NS]\d+[EW]\d+";
		private const string STREET_NUMBER_DECIMAL = @"\d+\.\d+";
		private const string STREET_NUMBER_HYPHEN = @"\d+\-\d+";
		private const string STREET_NUMBER_ONLY = @"\d+";

		protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length) =>
			// Dont force valid street numbers if containing a Directional decorator
			!DirectionalDecoder.ContainsDirectional(values, startIndex + 1, length - 1)
				// Dont forcce valid street numbers if containing a Street Name decorator
				&& !StreetNameDecoder.ContainsStreetName(values, startIndex + 1, length - 1);

		protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length) =>
			IsValid(values, startIndex, length);

		protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));

			string result = null;
			if (values != null && values.Length > 0)
			{
				// An invalid number is still returned as typed, but with a warning.
				if (!GetIsValid(context, values, 0, values.Length))
				{
					context.AddWarning("Invalid street number");
				}

				result = DecoderHelper.MergeReversedValues(values);
			}
			return result;
		}

		public static bool ContainsStreetNumber(string[] reversedValues, int startIndex, int length) =>
			ContainsComponent(IsValid, reversedValues, startIndex, length);

		private static bool IsPossible(string value) =>
			RegexProvider.Default.GetItem(
					@"^(?:" + DecoderHelper.CreateRegexOrPattern(false, new[]
					{
						STREET_NUMBER_ONLY,
						STREET_NUMBER_DECIMAL,
						STREET_NUMBER_HYPHEN,
						STREET_NUMBER_COMBINATION_ADDRESS_RANGES
					}) + ")$",
					RegexOptions.None)
				.IsMatch(value);

		private static bool IsPossibleNextValue(string value) =>
			RegexProvider.Default.GetItem(
					@"^\d+/\d+$",
					RegexOptions.None)
				.IsMatch(value);

		private static bool IsValid(string[] reversedValues, int startIndex, int length)
		{
			switch (length)
			{
				// Valid if they are a valid street number
				case 1:
					return IsPossible(reversedValues[startIndex]);

				// Valid if they are a valid street number and the street number supplement
				case 2:
					// In reading order the house number comes before the fraction, so in the reversed
					// values the fraction is at startIndex.
					return IsPossible(reversedValues[startIndex + 1])
						&& IsPossibleNextValue(reversedValues[startIndex]);

				default:
					return false;
			}
		}
	}
}
