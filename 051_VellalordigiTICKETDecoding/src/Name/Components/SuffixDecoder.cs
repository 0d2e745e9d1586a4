/*
 * Recognizes name suffixes from a fixed list and reports whether the next name component in a
 * context is a suffix. The other name decoders use these checks to keep suffix tokens out of name
 * parts.
 */
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Name.Components
{
	internal class SuffixDecoder : ComponentContextDecoder<NameComponent>
	{
		#region DecoderWithContext<NameComponent> Methods

		protected override bool GetIsForceValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
		{
			// A suffix range is always accepted when forced; the actual checking happens in
			// GetIsValid.
			return true;
		}

		protected override bool GetIsValid(ComponentContext<NameComponent> context, string[] values, int startIndex, int length)
		{
			return IsValid(values, startIndex, length);
		}

		protected override string NormalizeValuesAndAddWarnings(ComponentContext<NameComponent> context, string[] values)
		{
			return DecoderHelper.MergeValues(values);
		}

		#endregion

		#region Static routines

		internal static bool ContainsSuffix(string[] values, int startIndex, int length)
		{
			return ContainsComponent(IsValid, values, startIndex, length);
		}

		private static bool IsValid(string[] values, int startIndex, int length)
		{
			// Only the first and last tokens are tested, and with length 1 both are the same
			// token.
			return IsValid(values[startIndex])
					&& (length == 1 || IsValid(values[startIndex + length - 1]));
		}

		public static bool IsValid(string value)
		{
			// Matching ignores case, so jr and Jr both match; digits, ordinals and roman numerals
			// each count, for example 3, 3RD and III.
			switch (value.ToUpperInvariant())
			{
				// Mutliple's are combined for the sake of doubly attempting to recognize various OCRings of these values (and much simpler logic)
				case "SR":
				case "JR":
				case "PHD":
				case "MD":
				case "RN":
				case "ESQ":
				case "ESQUIRE":
				case "1":
				case "1ST":
				case "I":
				case "2":
				case "2ND":
				case "II":
				case "3":
				case "3RD":
				case "III":
				case "4":
				case "4TH":
				case "IV":
				case "5":
				case "5TH":
				case "V":
				case "6":
				case "6TH":
				case "VI":
				case "7":
				case "7TH":
				case "VII":
				case "8":
				case "8TH":
				case "VIII":
				case "9":
				case "9TH":
				case "IX":
					return true;
				default:
					return false;
			}
		}

		public static bool NextIsSuffix(ComponentContext<NameComponent> context)
		{
			var next = context.Next;
			// When there is no next component, the result is false.
			return next != null && next.Component == NameComponent.Suffix;
		}

		#endregion
	}
}
