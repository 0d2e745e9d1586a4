/*
 * Recognizes and normalizes secondary unit designators in address tokens held in reversed order,
 * where a designator sits one index after its number. A span counts as a secondary unit when it is
 * a single known designator, or a ranged designator paired with a number. Two lookup tables map
 * spelling variants to one abbreviation each. NormalizeValuesAndAddWarnings reuses the same check
 * on a whole context and, when that fails, falls back to normalizing only the last token and
 * recording warnings. Forced validity instead depends on the directional and suffix decoders.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Decoding.Address.Components
{
  /// <summary>
  /// Overrides the validity and normalization hooks of ComponentContextDecoder for address
  /// components.
  /// </summary>
  internal class SecondaryUnitDecoder : ComponentContextDecoder<AddressComponent>
  {
    #region Constants

    /// <summary>
    /// Unit numbers must be shorter than this. For example "12A" with length 3 passes, while
    /// "123456" with length 6 is refused and kept with a warning.
    /// </summary>
    private const int MIN_SECONDARY_UNIT_NUMBER_LENGTH = 6;

    #endregion

    #region Methods (Public)

    /// <summary>
    /// Static entry point used without a context; hands IsValid to the inherited ContainsComponent
    /// helper as the test for a span.
    /// </summary>
    public static bool ContainsSecondaryUnit(string[] reversedValues, int startIndex, int length)
    {
      return ContainsComponent(IsValid, reversedValues, startIndex, length);
    }

    #endregion

    #region Methods (Protected)

    protected override bool GetIsForceValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
    {
      // Forced validity ignores the unit tables entirely: the span must contain a directional and
      // must contain no suffix, as reported by those decoders.
      return DirectionalDecoder.ContainsDirectional(values, startIndex, length) && !SuffixDecoder.ContainsSuffix(values, startIndex, length);
    }

    protected override bool GetIsValid(ComponentContext<AddressComponent> context, string[] values, int startIndex, int length)
    {
      // The context is not consulted; only the span's tokens decide.
      return IsValid(values, startIndex, length);
    }

    protected override string NormalizeValuesAndAddWarnings(ComponentContext<AddressComponent> context, string[] values)
    {
      if (context == null)
        throw new ArgumentNullException("context");

      string result = null;

      // Null or empty values give a null result and add no warnings.
      if (values != null && values.Length > 0)
      {
        string[] normalizedValues;

        // Tries the designator and number pair first, then falls back to checking only the last
        // value when that fails or drops a refused number.
        if (TryNormalizeSecondaryUnit(values, 0, values.Length, out normalizedValues) && normalizedValues.Length == values.Length)
        {
          // Example: reversed ["5","APARTMENT"] normalizes to ["5","APT"], which has the same
          // length, so no warning is added.
          result = DecoderHelper.MergeReversedValues(normalizedValues);
        }
        else
        {
          // Reached for spans of three or more tokens, for spans with no recognised designator,
          // and for pairs whose number was refused. For ["123456","APT"] the check returns only
          // ["APT"], so the last token "APT" is kept, one warning is added, and the number stays
          // unchanged in the merge.
          string lastValue = values[values.Length - 1];
          string normalizedValue;

          if (TryNormalizeSecondaryUnitOnly(lastValue, out normalizedValue))
          {
            context.AddWarning("Invalid secondary unit number");

            // Added only when the spelling changed, e.g. "SUITE" becoming "STE", and not for
            // "APT".
            if (lastValue != normalizedValue)
              context.AddWarning("Value normalized");

            // Every token except the last is merged exactly as given.
            result = DecoderHelper.MergeReversedValues(values.Take(values.Length - 1).Concat(new[] {normalizedValue}));
          }
          else
          {
            // No designator was found in the last token, so the tokens are merged unchanged and no
            // warning is recorded.
            result = DecoderHelper.MergeReversedValues(values);
          }
        }
      }

      return result;
    }

    #endregion

    #region Static Methods (Internal)

    internal static bool IsValid(string[] reversedValues, int startIndex, int length)
    {
      string[] normalizedValues;
      // Only spans of length one or two can pass; the normalized tokens are discarded.
      return TryNormalizeSecondaryUnit(reversedValues, startIndex, length, out normalizedValues);
    }

    #endregion

    #region Static Methods (Private)

    private static bool TryGetCapturedValue(Regex regex, string value, out string result)
    {
      result = null;
      Match match = regex.Match(value);

      if (match.Success)
      {
        result =
          DecoderHelper.UnescapeCaptureGroupName(
            regex.GetGroupNames().FirstOrDefault(x => match.Groups[x].Success && x != match.Groups[x].Index.ToString()));
      }

      return !string.IsNullOrEmpty(result);
    }

    private static bool TryNormalizeSecondaryUnit(string[] reversedValues, int startIndex, int length, out string[] result)
    {
      result = null;

      // Any other length matches no case and leaves result null, so the method returns false.
      switch (length)
      {
        case 1:
        {
          string normalizedValue;

          // A lone token passes if it is a ranged or rangeless designator, e.g. ["BSMNT"] becomes
          // ["BSMT"].
          if (TryNormalizeSecondaryUnitOnly(reversedValues[startIndex], out normalizedValue))
          {
            result = new[] {normalizedValue};
          }
        }
          break;

        case 2:
        {
          string normalizedSecondaryUnit;

          // In a two-value span only a ranged designator, one that takes a number, is accepted. If
          // the number is rejected, just the designator is returned.
          if (TryNormalizeSecondaryUnitRanged(reversedValues[startIndex + 1], out normalizedSecondaryUnit))
          {
            string normalizedSecondaryUnitNumber;

            // Reversed order puts the number at startIndex and the designator after it, and the
            // output keeps that order: input ["4B","SUITE"] gives ["4B","STE"].
            result = TryNormalizeSecondaryUnitNumber(reversedValues[startIndex], out normalizedSecondaryUnitNumber)
              ? new[] {normalizedSecondaryUnitNumber, normalizedSecondaryUnit}
              : new[] {normalizedSecondaryUnit};
          }
        }

          break;
      }

      return result != null;
    }

    private static bool TryNormalizeSecondaryUnitNumber(string value, out string normalizedValue)
    {
      // Null values, empty values and values of six or more characters all yield null and false;
      // the characters themselves are not checked, so "ABC" passes as a number.
      normalizedValue = !string.IsNullOrEmpty(value) && value.Length < MIN_SECONDARY_UNIT_NUMBER_LENGTH 
        ? value
        : null;

      return !string.IsNullOrEmpty(normalizedValue);
    }

    internal static bool TryNormalizeSecondaryUnitOnly(string value, out string normalizedValue)
    {
      // The ranged table is tried first. A rangeless hit is accepted here, although a two-token
      // span only ever checks the ranged table.
      return TryNormalizeSecondaryUnitRanged(value, out normalizedValue) ||
             TryNormalizeSecondaryUnitRangeless(value, out normalizedValue);
    }

    internal static bool TryNormalizeSecondaryUnitRanged(string value, out string normalizedValue)
    {
      normalizedValue = null;

      // Matching is exact and case-sensitive, so only upper-case tokens such as "APT" are
      // recognised. Inputs like "apt" or "APT." fail, and a null value matches no case and returns
      // false.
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

        // The bare "#" sign counts as a designator and stays "#".
        case "#":
          normalizedValue = "#";
          break;
      }

      return normalizedValue != null;
    }

    /// <summary>
    /// Holds designators that the two-token branch never pairs with a number; they are accepted
    /// only as a lone token or as the last token in the fallback of NormalizeValuesAndAddWarnings.
    /// </summary>
    internal static bool TryNormalizeSecondaryUnitRangeless(string value, out string normalizedValue)
    {
      normalizedValue = null;

      // Same exact, case-sensitive matching as the ranged table.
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

        // Every entry here maps to "PH", from "PENTHOUSE" down to "PH" itself.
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

    #endregion
  }
}
