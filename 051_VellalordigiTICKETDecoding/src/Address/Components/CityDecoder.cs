/*
 * Decides whether a run of words from an array held in reversed order forms a city name, then
 * merges and checks the chosen run against the state. A run is valid only when each word contains
 * nothing but letters, apostrophes, slashes, hyphens or spaces, and the merged text is a known
 * city in CityStateZipLookup. It must also be the longest such match: if one more word would still
 * form a known city, the shorter run is rejected. Normalization merges the picked run and adds a
 * warning when the State sibling is missing or does not list the city.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
	internal class CityDecoder : ComponentContextDecoder<AddressComponent>
	{
		#region String Value Tests

		/// <summary>
		/// A run is forced to count as a city when it is valid outright, or when it holds no
		/// secondary unit, directional or suffix, even if no city lookup matches it.
		/// </summary>
		protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
		{
			return
				 GetIsValid(context, values, startIndex, length) ||
				!SecondaryUnitDecoder.ContainsSecondaryUnit(values, startIndex, length) &&
				!DirectionalDecoder.ContainsDirectional(values, startIndex, length) &&
				!SuffixDecoder.ContainsSuffix(values, startIndex, length);
		}

		protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
		{
			return IsValid(values, startIndex, length);
		}


		#endregion
		#region Value Formatting

		protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			string result = null;
			if (values != null && values.Length > 0)
			{
				result = DecoderHelper.MergeReversedValues(values);

				// If the State sibling has no value, the city cannot be checked, so only a warning
				// is added and the merged text is still returned.
				string siblingState = context.GetSiblingValueOrDefault(AddressComponent.State);
				if (!string.IsNullOrEmpty(siblingState))
				{
					if (!CityStateZipLookup.CityExists(siblingState, result))
					{
						context.AddWarning("City name is not valid for current state");
					}
				}
				else
				{
					context.AddWarning("Unable to verify city because the state was not specified");
				}
			}

			return result;

		}


		#endregion

		public static bool ContainsCity(string[] reversedValues, int startIndex, int length)
		{
			return ContainsComponent(IsValid, reversedValues, startIndex, length);
		}

		private static bool IsPossible(IEnumerable<string> reversedValues, int startIndex, int length)
		{
			var values = reversedValues.Skip(startIndex).Take(length);
			return values.All(x => IsPossible(x));
		}

		private static bool IsPossible(string value)
		{
			char[] extras = new char[] { '\'', '/', '-', ' ' };
			return RegexProvider.Default.GetItem("^(?:[A-Z]|"+DecoderHelper.CreateRegexOrPattern(extras) + ")+$", RegexOptions.IgnoreCase | RegexOptions.Singleline).IsMatch(value);
		}

		private static bool CityExists(IEnumerable<string> reversedValues, int startIndex, int length)
		{
			return CityStateZipLookup.CityExists(DecoderHelper.MergeReversedValues(reversedValues, startIndex, length));
		}

		private static bool IsValid(string city)
		{
			return
				IsPossible(city) &&
				CityStateZipLookup.CityExists(city);
		}

		/// <summary>
		/// The extension test stops a shorter prefix from claiming the words of a longer city. For
		/// example, if both the one-word run and the two-word run starting at startIndex are known
		/// cities, the one-word run fails because the two-word run passes both IsPossible and
		/// CityExists. Extension is skipped when the run already reaches the end of the array.
		/// </summary>
		private static bool IsValid(string[] reversedValues, int startIndex, int length)
		{
			return 
				IsValid(DecoderHelper.MergeReversedValues(reversedValues, startIndex, length)) &&
				(
					startIndex + length >= reversedValues.Length ||
					!IsPossible(reversedValues, startIndex, length + 1) ||
					!CityExists(reversedValues, startIndex, length + 1)
				);
		}
	}
}
