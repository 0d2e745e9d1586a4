/*
 * Recognizes and normalizes the secondary unit part of an address: a designator such as apartment,
 * suite or floor with an optional unit number, or a single word such as basement or penthouse.
 * Values arrive in reversed word order, so in the array the designator sits after its number.
 * Validation and normalization share TryNormalizeSecondaryUnit, which can succeed only for one
 * word (any designator) or two words (a ranged designator plus a number). Designators are matched
 * exactly and case-sensitively against uppercase spellings and mapped to one abbreviation. A
 * rejected number or unknown words add warnings to the context rather than failing the decode.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.Activity.belsaTro.Decoding.States;
using Vellalor.Activity.belsaTro.Utilities.Providers;

namespace Vellalor.Activity.belsaTro.Decoding.Address.Components
{
	internal class SecondaryUnitDecoder : ComponentContextDecoder<AddressComponent>
	{
		/// <summary>
		/// Unit numbers this long or longer are rejected, so "123456" after APT is kept with a
		/// warning.
		/// </summary>
		private const int MIN_SECONDARY_UNIT_NUMBER_LENGTH = 6;

		/// <summary>
		/// A span is forced valid only when it holds a directional and no suffix at all; a single
		/// suffix anywhere in the span blocks forcing.
		/// </summary>
		protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length) =>
			// Secondary unit directionals get optimized to something valid
			DirectionalDecoder.ContainsDirectional(values, startIndex, length)
				// Secondary unit suffixes are prohibited
				&& !SuffixDecoder.ContainsSuffix(values, startIndex, length);

		protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length) =>
			IsValid(values, startIndex, length);

		protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
		{
			if (context == null) throw new ArgumentNullException(nameof(context));

			var result = (string) null;
			if (values != null && values.Length > 0)
			{
				string[] textValues;
				// The whole value is tried first; only when that fails or drops a rejected number is
				// the last word, which is the first word in reading order, tried on its own.
				if (TryNormalizeSecondaryUnit(values, 0, values.Length, out textValues) && textValues.Length == values.Length)
				{
					// Reached only when the number survived, e.g. reversed ["5", "APARTMENT"]
					// gives ["5", "APT"]; a span of three or more words never gets here, because
					// only lengths 1 and 2 can normalize.
					result = DecoderHelper.MergeReversedValues(textValues);
				}

				else
				{
					// Make sure all "unnormalizable" midfix names are normalized
					var lastValue = values[values.Length - 1];
					// Here the whole value failed or lost its number: reversed ["123456", "APT"]
					// normalizes to just ["APT"], so only the designator "APT" is retried and the
					// raw number stays in the output.
					var normalizedLastValue = (string)null;
					if (TryNormalizeSecondaryUnitOnly(lastValue, out normalizedLastValue))
					{
						// This warning is added whenever the designator alone normalizes,
						// including spans of three or more words such as reversed ["5", "B",
						// "APT"], not only when a number was too long.
						context.AddWarning("Invalid secondary unit number");
						// Added on top only when the spelling changed, e.g. "APARTMENT" to "APT";
						// an input of "APT" adds no second warning.
						if (lastValue != normalizedLastValue) context.AddWarning("Value normalized");

						// Only the designator word is replaced; every earlier element is merged
						// exactly as given.
						result = DecoderHelper.MergeReversedValues(values.Take(values.Length - 1).Concat(new[] {normalizedLastValue}));
					}

					else
					{
						// Neither form normalized, so the raw words are merged and no warning is
						// added on this path.
						result = DecoderHelper.MergeReversedValues(values);
					}
				}
			}

			// Null when values is null or empty.
			return result;
		}

		public static bool ContainsSecondaryUnit(string[] reversedValues, int startIndex, int length) =>
			ContainsComponent(IsValid, reversedValues, startIndex, length);

		/// <summary>
		/// Uses the same rules as normalization, so a pair with a rejected number, such as reversed
		/// ["123456", "APT"], still counts as valid; spans of length 0 or of three or more words
		/// are invalid.
		/// </summary>
		internal static bool IsValid(string[] reversedValues, int startIndex, int length)
		{
			// Valid if they are valid names
			string[] result;
			return TryNormalizeSecondaryUnit(reversedValues, startIndex, length, out result);
		}

		private static bool TryGetCapturedValue(Regex regex, string value, out string result)
		{
			result = null;
			var match = regex.Match(value);
			if (match.Success)
			{
				result = DecoderHelper.UnescapeCaptureGroupName(regex.GetGroupNames().FirstOrDefault(x => match.Groups[x].Success && x != match.Groups[x].Index.ToString()));
			}
			return !string.IsNullOrEmpty(result);
		}

		/// <summary>
		/// A single word may be any designator, ranged or rangeless; in a pair the word at
		/// startIndex + 1 must be a ranged designator and the word at startIndex is the number. Any
		/// other length leaves result null and returns false.
		/// </summary>
		private static bool TryNormalizeSecondaryUnit(string[] reversedValues, int startIndex, int length, out string[] result)
		{
			result = null;
			switch (length)
			{
				case 1:
					var normalizedRangeless = (string)null;
					if (TryNormalizeSecondaryUnitOnly(reversedValues[startIndex], out normalizedRangeless))
					{
						result = new[] {normalizedRangeless};
					}
					break;

				case 2:
					var normalizedRanged = (string)null;
					if (TryNormalizeSecondaryUnitRanged(reversedValues[startIndex + 1], out normalizedRanged))
					{
						var normalizedNumber = (string)null;
						// A bad number does not fail the pair; the number is dropped and the
						// designator alone is returned.
						result = TryNormalizeSecondaryUnitNumber(reversedValues[startIndex], out normalizedNumber)
						         	? new[] {normalizedNumber, normalizedRanged}
						         	: new[] {normalizedRanged};
					}
					break;
			}

			return result != null;
		}

		/// <summary>
		/// Accepts any non-empty text shorter than MIN_SECONDARY_UNIT_NUMBER_LENGTH and returns it
		/// unchanged, so "12345" or "B-2" pass and "123456" fails; no digit check is made.
		/// </summary>
		private static bool TryNormalizeSecondaryUnitNumber(string value, out string normalizedValue)
		{
			normalizedValue = string.IsNullOrEmpty(value) || value.Length >= MIN_SECONDARY_UNIT_NUMBER_LENGTH
				? null
				: value;
			return !string.IsNullOrEmpty(normalizedValue);
		}

		/// <summary>
		/// The ranged list is tried first; when it fails, the rangeless call overwrites the out
		/// value, so normalizedValue ends up null only when neither list knows the word.
		/// </summary>
		internal static bool TryNormalizeSecondaryUnitOnly(string value, out string normalizedValue) =>
			TryNormalizeSecondaryUnitRanged(value, out normalizedValue)
				|| TryNormalizeSecondaryUnitRangeless(value, out normalizedValue);

		/// <summary>
		/// Maps spellings of designators that may be followed by a unit number to one abbreviation;
		/// matching is exact, so lowercase or punctuated input such as "Apt." returns false.
		/// </summary>
		internal static bool TryNormalizeSecondaryUnitRanged(string value, out string normalizedValue)
		{
			normalizedValue = null;
			switch (value)
			{
				case "SUITE":
				case "SITE":
				case "SUTE":
				case "STE":
					normalizedValue = "STE";
					break;

				case "APT":
				case "APTMENT":
				case "APTMNT":
				case "APART":
				case "APARTMENT":
				case "APARTMNT":
					normalizedValue = "APT";
					break;

				case "DEPT":
				case "DEPART":
				case "DEPTMENT":
				case "DEPTMNT":
				case "DEPARTMENT":
				case "DEPARTMNT":
					normalizedValue = "DEPT";
					break;

				case "RM":
				case "ROM":
				case "ROOM":
				case "ROOOM":
					normalizedValue = "RM";
					break;

				case "FL":
				case "FLR":
				case "FLO":
				case "FLOR":
				case "FLOO":
				case "FLOOR":
				case "FLOOO":
				case "FLOOOR":
					normalizedValue = "FL";
					break;

				case "UNIT":
				case "UNT":
					normalizedValue = "UNIT";
					break;

				case "BUILDING":
				case "BUILDIG":
				case "BUILDNG":
				case "BUILDG":
				case "BULDING":
				case "BULDIG":
				case "BULDNG":
				case "BULDG":
				case "BILDING":
				case "BILDIG":
				case "BILDNG":
				case "BILDG":
				case "BLDING":
				case "BLDIG":
				case "BLDNG":
				case "BLDG":
					normalizedValue = "BLDG";
					break;

				case "HANGAR":
				case "HANGR":
				case "HNGAR":
				case "HNGR":
					normalizedValue = "HNGR";
					break;

				case "KEY":
					normalizedValue = "KEY";
					break;

				case "LOT":
				case "LT":
					normalizedValue = "LOT";
					break;

				case "PIER":
					normalizedValue = "PIER";
					break;

				case "SLIP":
					normalizedValue = "SLIP";
					break;

				case "SPACE":
				case "SPAC":
				case "SPCE":
				case "SPC":
					normalizedValue = "SPACE";
					break;

				case "STOP":
					normalizedValue = "STOP";
					break;

				case "TRAILER":
				case "TRAILR":
				case "TRALER":
				case "TRALR":
				case "TRILER":
				case "TRILR":
				case "TRLER":
				case "TRLR":
					normalizedValue = "TRLR";
					break;

				case "BOX":
					normalizedValue = "BOX";
					break;

				case "#":
					normalizedValue = "#";
					break;

			}

			return normalizedValue != null;
		}

		/// <summary>
		/// Maps words that stand without a number; they are accepted only as a one-word span,
		/// because the two-word case checks the ranged list alone.
		/// </summary>
		internal static bool TryNormalizeSecondaryUnitRangeless(string value, out string normalizedValue)
		{
			normalizedValue = null;
			switch (value)
			{
				case "BASEMENT":
				case "BASEMET":
				case "BASEMNT":
				case "BASEMT":
				case "BASMENT":
				case "BASMET":
				case "BASMNT":
				case "BASMT":
				case "BSEMENT":
				case "BSEMET":
				case "BSEMNT":
				case "BSEMT":
				case "BSMENT":
				case "BSMET":
				case "BSMNT":
				case "BSMT":
					normalizedValue = "BSMT";
					break;

				case "FRONT":
				case "FRNT":
					normalizedValue = "FRNT";
					break;

				case "LOBBY":
				case "LBBY":
					normalizedValue = "LBBY";
					break;

				case "LOWER":
				case "LOWR":
					normalizedValue = "LOWR";
					break;

				case "OFFICE":
				case "OFFIC":
				case "OFFCE":
				case "OFFC":
				case "OFICE":
				case "OFIC":
				case "OFCE":
				case "OFC":
					normalizedValue = "OFC";
					break;

				case "PENTHOUSE":
				case "PENTHOUS":
				case "PENTHOUE":
				case "PENTHOU":
				case "PENTHOSE":
				case "PENTHOS":
				case "PENTHO":
				case "PENTHSE":
				case "PENTHS":
				case "PENTH":
				case "PENHOUSE":
				case "PENHOUS":
				case "PENHOUE":
				case "PENHOU":
				case "PENHOSE":
				case "PENHOS":
				case "PENHO":
				case "PENHSE":
				case "PENHS":
				case "PENH":
				case "PETHOUSE":
				case "PETHOUS":
				case "PETHOUE":
				case "PETHOU":
				case "PETHOSE":
				case "PETHOS":
				case "PETHO":
				case "PETHSE":
				case "PETHS":
				case "PETH":
				case "PEHOUSE":
				case "PEHOUS":
				case "PEHOUE":
				case "PEHOU":
				case "PEHOSE":
				case "PEHOS":
				case "PEHO":
				case "PEHSE":
				case "PEHS":
				case "PEH":
				case "PNTHOUSE":
				case "PNTHOUS":
				case "PNTHOUE":
				case "PNTHOU":
				case "PNTHOSE":
				case "PNTHOS":
				case "PNTHO":
				case "PNTHSE":
				case "PNTHS":
				case "PNTH":
				case "PNHOUSE":
				case "PNHOUS":
				case "PNHOUE":
				case "PNHOU":
				case "PNHOSE":
				case "PNHOS":
				case "PNHO":
				case "PNHSE":
				case "PNHS":
				case "PNH":
				case "PTHOUSE":
				case "PTHOUS":
				case "PTHOUE":
				case "PTHOU":
				case "PTHOSE":
				case "PTHOS":
				case "PTHO":
				case "PTHSE":
				case "PTHS":
				case "PTH":
				case "PHOUSE":
				case "PHOUS":
				case "PHOUE":
				case "PHOU":
				case "PHOSE":
				case "PHOS":
				case "PHO":
				case "PHSE":
				case "PHS":
				case "PH":
					normalizedValue = "PH";
					break;

				case "REAR":
					normalizedValue = "REAR";
					break;

				case "SIDE":
					normalizedValue = "SIDE";
					break;

				case "UPPER":
				case "UPPR":
					normalizedValue = "UPPR";
					break;

			}

			return normalizedValue != null;
		}
	}
}
