/*
 * Validates and normalizes the street name of an address. A span is accepted when each word is
 * made of letters, ordinal numbers and separators, when it reads as a highway name, or when it is
 * a PO box. A valid PO box also marks the street number and directional contexts that follow it as
 * not required. Normalization rewrites any PO box as PO BOX plus its number and otherwise copies
 * the words, adding a warning when the name is not valid.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.Activity.belsaTro.Decoding.States;
using Vellalor.Activity.belsaTro.Utilities.Providers;

namespace Vellalor.Activity.belsaTro.Decoding.Address.Components
{
	internal class StreetNameDecoder : ComponentContextDecoder<AddressComponent>
	{
		protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length) => true; // Street names are always valid as a street name

		protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
		{
			var isValid = IsValid(values, startIndex, length);

			// If the whole thing is a PO Box, make everything else optional
			if (isValid && PoBoxValidator.GetIsValidPoBox(values, startIndex, length))
			{
				// Side effect of validation: every later context in the Next chain whose component
				// is StreetNumber or Directional is set not required, and the change persists on
				// those contexts.
				var tempContext = context;
				while ((tempContext = tempContext.Next) != null)
				{
					switch ((AddressComponent)tempContext.Component)
					{
						case AddressComponent.StreetNumber:
						case AddressComponent.Directional:
							tempContext.IsRequired = false;
							break;

						default:
							// Here continue simply moves on to the next context, just as break
							// would.
							continue;
					}
				}
			}

			return isValid;
		}

		protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));

			string result = null;
			if (values != null && values.Length > 0)
			{
				string[] normalizedValues;
				// On failure the raw reversed words are merged unchanged.
				if (!TryNormalize(values, out normalizedValues))
				{
					context.AddWarning("Invalid street name");
					normalizedValues = values;
				}

				result = DecoderHelper.MergeReversedValues(normalizedValues);
			}

			return result;
		}

		public static bool ContainsStreetName(string[] reversedValues, int startIndex, int length) =>
			ContainsComponent(IsValid, reversedValues, startIndex, length);

		private static bool IsPossible(string value)
		{
			// Can only be full words
			var splitChars = new[] { '.', '/', '-', ' ', '&' };
			// Matches one word made of letters, ordinal numbers such as "21st" and the split
			// characters, ignoring case; a bare number such as "76", or "I35", does not match, and
			// that is what sends such words to the highway check.
			var reex = RegexProvider.Default.GetItem(
				@"^(?:[A-Z]|\d+(?:st|nd|rd|th)\b|" + DecoderHelper.CreateRegexOrPattern(splitChars) + ")+$",
				RegexOptions.IgnoreCase | RegexOptions.Singleline);
			return reex.IsMatch(value);
		}

		/// <summary>
		/// A length of 0 is invalid; the PO box test stands apart from the IsPossible test because
		/// "PO BOX 123" contains a bare number.
		/// </summary>
		private static bool IsValid(string[] reversedValues, int startIndex, int length) =>
			length > 0
			&& ((
					// Street names can be split by '.', '/', '-', and ' '
					reversedValues.Skip(startIndex).Take(length).All(IsPossible)
					// Or named like a highway
					|| HighwayNameValidator.GetIsValidHighway(reversedValues, startIndex, length))
				// Or named as a PO box
				|| PoBoxValidator.GetIsValidPoBox(reversedValues, startIndex, length));

		private static bool TryNormalize(string[] reversedValues, out string[] normalizedValues)
		{
			normalizedValues = null;
			// Validity is checked over the whole array, so normalization ignores any narrower span
			// the caller validated.
			if (IsValid(reversedValues, 0, reversedValues.Length))
			{
				// PO Box
				if (!PoBoxValidator.TryNormalizePoBox(reversedValues, out normalizedValues))
				{
					// Otherwise clone the array for a new name
					normalizedValues = new string[reversedValues.Length];
					reversedValues.CopyTo(normalizedValues, 0);
				}
			}
			return normalizedValues != null;
		}



		private static class HighwayNameValidator
		{
			/// <summary>
			/// Walks the reversed words from the last word in reading order toward the first. Each
			/// word that fails IsPossible must be a highway number followed in the array by a
			/// prefix, e.g. reversed ["76", "HWY"] for "HWY 76". If that word is instead the first
			/// word in reading order, it must be an interstate such as "I35".
			/// </summary>
			internal static bool GetIsValidHighway(string[] reversedValues, int startIndex, int length)
			{
				var result = false;
				if (length > 0)
				{
					result = true;
					for (var index = startIndex; index < startIndex + length; index++)
					{
						if (!IsPossible(reversedValues[index]))
						{
							// A possibly bad first word is a highway decorator
							if (index == startIndex + length - 1 )
							{
								result = IsPossibleInterstate(reversedValues, index);
								break;
							}

							// The possibly bad word has the highway number
							if (IsPossibleHighwayNumber(reversedValues, index)
								// The next word has the highway number prefix
								&& IsPossibleHighwayNumberPrefix(reversedValues, index + 1))
							{
							}

							// No valid highway
							else
							{
								result = false;
								break;
							}
						}
					}
				}

				return result;
			}

			private static bool IsPossibleHighwayNumber(string[] reversedValues, int index) =>
				RegexProvider.Default.GetItem(
					@"^\d+[A-Z]*$",
					RegexOptions.IgnoreCase | RegexOptions.Singleline).IsMatch(reversedValues[index]);

			/// <summary>
			/// Listed words are compared upper-cased; any other word is accepted only if
			/// StateConverter reads it as a state.
			/// </summary>
			private static bool IsPossibleHighwayNumberPrefix(string[] reversedValues, int index)
			{
				var result = false;
				switch (reversedValues[index].ToUpperInvariant())
				{
					case "CR":
					case "EXPRESSWAY":
					case "FM":
					case "HIWAY":
					case "HWY":
					case "HIGHWAY":
					case "INTERSTATE":
					case "LOOP":
					case "RD":
					case "ROAD":
					case "ROUTE":
					case "RT":
					case "RTE":
					case "SR":
					case "TSR":
					case "US":

						result = true;
						break;

					default:
						State state;
						result = StateConverter.TryConvert(reversedValues[index], out state); // Allow state prefix as in "TX-76"
						break;
				}

				return result;
			}

			private static bool IsPossibleInterstate(string[] reversedValues, int index) =>
				RegexProvider.Default.GetItem(
					@"^I\d+$",
					RegexOptions.IgnoreCase | RegexOptions.Singleline).IsMatch(reversedValues[index]);
		}

		private static class PoBoxValidator
		{
			/// <summary>
			/// The word at startIndex is the box number and is not checked; the remaining words
			/// must match PO BOX or POST OFFICE BOX, ignoring case.
			/// </summary>
			internal static bool GetIsValidPoBox(string[] reversedValues, int startIndex, int length)
			{
				switch (length)
				{
					// PO BOX
					case 3:
						return string.Equals(reversedValues[startIndex + 2], "PO", StringComparison.OrdinalIgnoreCase)
							&& string.Equals(reversedValues[startIndex + 1], "BOX", StringComparison.OrdinalIgnoreCase);

					// POST OFFICE BOX
					case 4:
						return string.Equals(reversedValues[startIndex + 3], "POST", StringComparison.OrdinalIgnoreCase)
							&& string.Equals(reversedValues[startIndex + 2], "OFFICE", StringComparison.OrdinalIgnoreCase)
							&& string.Equals(reversedValues[startIndex + 1], "BOX", StringComparison.OrdinalIgnoreCase);

					default:
						return false;
				}
			}

			/// <summary>
			/// The output is always three reversed words with the number upper-cased, e.g. "post
			/// office box 12a" becomes PO BOX 12A.
			/// </summary>
			internal static bool TryNormalizePoBox(string[] reversedValues, out string[] normalizedValues)
			{
				normalizedValues = null;
				if (GetIsValidPoBox(reversedValues, 0, reversedValues.Length))
				{
					// Always PO BOX
					normalizedValues = new string[3];
					normalizedValues[0] = reversedValues[0].ToUpperInvariant();
					normalizedValues[1] = "BOX";
					normalizedValues[2] = "PO";
				}

				return normalizedValues != null;
			}
		}
	}
}
