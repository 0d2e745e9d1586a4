/*
 * Decodes the state part of an address. The merged words are converted through StateConverter to a
 * State name and then checked against the sibling zip code. When no state words were given, the
 * state is filled in from the zip code if the lookup finds one.
 */
using System;
using System.Globalization;
using System.Linq;
using Vellalor.Activity.belsaTro.Decoding.States;

namespace Vellalor.Activity.belsaTro.Decoding.Address.Components
{
	internal class StateDecoder : ComponentContextDecoder<AddressComponent>
	{
		/// <summary>
		/// A span that does not look like a city is forced valid even when it is no state, so a bad
		/// state is kept and warned about during normalization rather than rejected.
		/// </summary>
		protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length) =>
			IsValid(values, startIndex, length)
				// Don't fail if we aren't a state if we look like a city
				|| !CityDecoder.ContainsCity(values, startIndex, length);

		protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length) =>
			IsValid(values, startIndex, length);

		protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));

			var result = (string) null;
			if (values != null && values.Length > 0)
			{
				var resultValue = DecoderHelper.MergeReversedValues(values);
				var normalizedValue = (string)null;
				// An unrecognized state keeps the merged raw text with a warning instead of
				// returning null.
				if (!TryNormalizeState(resultValue, out normalizedValue))
				{
					context.AddWarning("Invalid state name");
					result = resultValue;
				}
				else
				{
					result = normalizedValue;

					// Check if the state and zip match
					var zipValue = context.GetSiblingValueOrDefault(AddressComponent.Zip);
					// A zip mismatch only adds a warning; the normalized state is still returned.
					if (!string.IsNullOrEmpty(zipValue))
					{
						if (!CityStateZipLookup.ZipCodeExists(result, zipValue))
						{
							context.AddWarning(string.Format(CultureInfo.InvariantCulture, "State '{0}' is not valid for zip code '{1}'", result, zipValue));
						}
					}
				}
			}
			else
			{
				// Guess from zip if we have a zip
				var zipValue = context.GetSiblingValueOrDefault(AddressComponent.Zip);
				var stateValue = (string) null;
				// With no state words, the result stays null unless the zip code maps to a state.
				if (!string.IsNullOrEmpty(zipValue) && CityStateZipLookup.TryGetStateFromZipCode(zipValue, out stateValue))
				{
					result = stateValue;
				}
			}

			return result;
		}

		public static bool ContainsState(string[] reversedValues, int startIndex, int length) =>
			ContainsComponent(IsValid, reversedValues, startIndex, length);

		private static bool IsValid(string[] reversedValues, int startIndex, int length) =>
			// Valid if parseable as a state
			TryNormalizeState(DecoderHelper.MergeReversedValues(reversedValues, startIndex, length), out _);

		/// <summary>
		/// The normalized text is the State enum member's name, so every spelling StateConverter
		/// accepts collapses to that one form.
		/// </summary>
		private static bool TryNormalizeState(string value, out string normalizedValue)
		{
			State state;
			normalizedValue = StateConverter.TryConvert(value, out state)
				? state.ToString()
				: null;
			return normalizedValue != null;
		}
	}
}
