/*
 * Normalises a captured vehicle colour by translating between three-letter codes and full colour
 * names, in the direction set by the InputFormat and OutputFormat elements read from XML. Format
 * first collapses slash-separated multi-colour text to a single colour or to the MUL code. It then
 * dispatches on the input/output pair to either pass the value through or look it up. The lookups
 * parse the value against the two private enums by exact, case-sensitive name. The
 * description-to-code lookup maps several names to one code, so a round trip is not always exact:
 * ALUMINUM becomes SIL and then SILVER.
 */
using System;
using System.Linq;
using System.Xml;

namespace Vellalor.Activity.Common.digiTICKET.Activities.Parsing.CaptureInfos.CapturePatterns
{
  public class VehicleColorCapturePattern:CapturePattern
  {
    private const string InputFormat = "InputFormat";
    private const string OutputFormat = "OutputFormat";
    private const string CODE = "CODE";
    private const string DESCRIPTION = "DESCRIPTION";
    #region Private Fields

    /// <summary>
    /// Both fields should hold CODE or DESCRIPTION once read from XML. Any other value, or no
    /// value, makes Format throw a NotSupportedException.
    /// </summary>
    private string _InputFormat;
    private string _OutputFormat;
    #endregion
    #region Private Enumerations
    /// <summary>
    /// Member names double as the code strings that are parsed and returned, so renaming a member
    /// changes the output.
    /// </summary>
    private enum ColorCode
    {
      AME,
      BGE,
      BLK,
      BLU,
      BRO,
      BRZ,
      CAM,
      COM,
      CPR,
      CRM,
      GLD,
      GRN,
      LAV,
      MAR,
      MUL,
      MVE,
      ONG,
      PLE,
      PNK,
      RED,
      SIL,
      TAN,
      TEA,
      TPE,
      TRQ,
      WHI,
      YEL,
      GRY
    }
    /// <summary>
    /// Member names double as description strings. STAINLESSSTEEL and MULTICOLORED have no spaces,
    /// so input must use that exact spelling to match.
    /// </summary>
    private enum ColorDescription
    {
      ALUMINUM,
      AMETHYST,
      BEIGE,
      BLACK,
      BLUE,
      BRONZE,
      BROWN,
      BURGUNDY,
      CAMOUFLAGE,
      CHROME,
      COPPER,
      CREAM,
      GOLD,
      GRAY,
      GREEN,
      IVORY,
      LAVENDER,
      MAROON,
      MAUVE,
      MULTICOLORED,
      ORANGE,
      PINK,
      PURPLE,
      RED,
      SILVER,
      STAINLESSSTEEL,
      TAN,
      TAUPE,
      TEAL,
      TURQUOISE,
      WHITE,
      YELLOW
    }
    #endregion

    /// <summary>
    /// value must not be null, because the multi-colour step trims it first. For example, with CODE
    /// in and DESCRIPTION out, "BLK/BLU" becomes MUL and then MULTICOLORED.
    /// </summary>
    public override string Format(string value)
    {
      value = CleanseMultiColor(value);

      string retVal;

      switch (_InputFormat)
      {
        case CODE:
          switch (_OutputFormat)
          {
            case CODE:
              // Same-format pairs return the trimmed, multi-colour-cleansed text without checking
              // it against the enums.
              retVal = value;
              break;
            case DESCRIPTION:
              // A code with no match, or lowercase text such as "blk", leaves retVal as the empty
              // string.
              if (TryGetDescription(value, out retVal))
              {
              }
              break;
            default:
              throw new NotSupportedException(string.Concat("Output format \"", _OutputFormat, "\" not supported."));
          }
          break;
        case DESCRIPTION:
          switch (_OutputFormat)
          {
            case CODE:
              // An input that is not a description comes out as "", except the MUL code from the
              // multi-colour step, which is kept.
              if (TryGetCode(value, out retVal))
              {
              }
              else if (value == ColorCode.MUL.ToString())
              {
                retVal = value;
              }
              break;
            case DESCRIPTION:
              retVal = value;
              break;
            default:
              throw new NotSupportedException(string.Concat("Output format \"", _OutputFormat, "\" not supported."));
          }
          break;
        default:
          throw new NotSupportedException(string.Concat("Input format \"", _InputFormat, "\" not supported."));
      }
      
      return retVal;
    }

    /// <summary>
    /// Element names are compared case-sensitively, and any other element goes to the base
    /// pattern's handler.
    /// </summary>
    protected override void SetValueFromXml(XmlReader reader)
    {
      switch (reader.Name)
      {
        case InputFormat:
          _InputFormat = reader.ReadElementContentAsString();
          break;
        case OutputFormat:
          _OutputFormat = reader.ReadElementContentAsString();
          break;
        default:
          base.SetValueFromXml(reader);
          break;
      }
    }

    /// <summary>
    /// Returns the trimmed value unless splitting on "/" gives at least two non-empty parts. Parts
    /// that are equal ignoring case collapse to the first part: "RED/red" gives "RED". Parts that
    /// differ give "MUL". Parts are not trimmed, so "RED / RED" compares "RED " with " RED" and
    /// yields MUL. "RED/" has only one part and comes back as "RED/".
    /// </summary>
    private static string CleanseMultiColor(string value)
    {
      value = value.Trim();
      string retVal = value;
      
      if (value.Contains("/"))
      {
        var colors = value.Split(new[] {"/"}, StringSplitOptions.RemoveEmptyEntries);
        if (colors.Count() > 1)
        {
          var firstItem = colors[0];
          if (colors.Skip(1).All(s => string.Equals(firstItem, s, StringComparison.InvariantCultureIgnoreCase)))
          {
            retVal = firstItem;
          }
          else
          {
            retVal = ColorCode.MUL.ToString();
          }
        }
      }

      return retVal;
    }
    /// <summary>
    /// Several descriptions share a code: ALUMINUM and SILVER give SIL, BURGUNDY and MAROON give
    /// MAR, CHROME and STAINLESSSTEEL give COM, and CREAM and IVORY give CRM. Success means retVal
    /// is non-empty, and every named member has a case that sets it.
    /// </summary>
    private static bool TryGetCode(string value, out string retVal)
    {
      retVal = "";
      ColorDescription colorDescription;
      if (Enum.TryParse(value, out colorDescription))
      {
        switch (colorDescription)
        {
          case ColorDescription.ALUMINUM:
            retVal = ColorCode.SIL.ToString();
            break;
          case ColorDescription.AMETHYST:
            retVal = ColorCode.AME.ToString();
            break;
          case ColorDescription.BEIGE:
            retVal = ColorCode.BGE.ToString();
            break;
          case ColorDescription.BLACK:
            retVal = ColorCode.BLK.ToString();
            break;
          case ColorDescription.BLUE:
            retVal = ColorCode.BLU.ToString();
            break;
          case ColorDescription.BRONZE:
            retVal = ColorCode.BRZ.ToString();
            break;
          case ColorDescription.BROWN:
            retVal = ColorCode.BRO.ToString();
            break;
          case ColorDescription.BURGUNDY:
            retVal = ColorCode.MAR.ToString();
            break;
          case ColorDescription.CAMOUFLAGE:
            retVal = ColorCode.CAM.ToString();
            break;
          case ColorDescription.CHROME:
            retVal = ColorCode.COM.ToString();
            break;
          case ColorDescription.COPPER:
            retVal = ColorCode.CPR.ToString();
            break;
          case ColorDescription.CREAM:
            retVal = ColorCode.CRM.ToString();
            break;
          case ColorDescription.GOLD:
            retVal = ColorCode.GLD.ToString();
            break;
          case ColorDescription.GRAY:
            retVal = ColorCode.GRY.ToString();
            break;
          case ColorDescription.GREEN:
            retVal = ColorCode.GRN.ToString();
            break;
          case ColorDescription.IVORY:
            retVal = ColorCode.CRM.ToString();
            break;
          case ColorDescription.LAVENDER:
            retVal = ColorCode.LAV.ToString();
            break;
          case ColorDescription.MAROON:
            retVal = ColorCode.MAR.ToString();
            break;
          case ColorDescription.MAUVE:
            retVal = ColorCode.MVE.ToString();
            break;
          case ColorDescription.MULTICOLORED:
            retVal = ColorCode.MUL.ToString();
            break;
          case ColorDescription.ORANGE:
            retVal = ColorCode.ONG.ToString();
            break;
          case ColorDescription.PINK:
            retVal = ColorCode.PNK.ToString();
            break;
          case ColorDescription.PURPLE:
            retVal = ColorCode.PLE.ToString();
            break;
          case ColorDescription.RED:
            retVal = ColorCode.RED.ToString();
            break;
          case ColorDescription.SILVER:
            retVal = ColorCode.SIL.ToString();
            break;
          case ColorDescription.STAINLESSSTEEL:
            retVal = ColorCode.COM.ToString();
            break;
          case ColorDescription.TAN:
            retVal = ColorCode.TAN.ToString();
            break;
          case ColorDescription.TAUPE:
            retVal = ColorCode.TPE.ToString();
            break;
          case ColorDescription.TEAL:
            retVal = ColorCode.TEA.ToString();
            break;
          case ColorDescription.TURQUOISE:
            retVal = ColorCode.TRQ.ToString();
            break;
          case ColorDescription.WHITE:
            retVal = ColorCode.WHI.ToString();
            break;
          case ColorDescription.YELLOW:
            retVal = ColorCode.YEL.ToString();
            break;
        }
      }

      return !string.IsNullOrEmpty(retVal);
    }
    /// <summary>
    /// Each code maps to exactly one description, so the shared codes come back as SILVER, MAROON,
    /// CHROME or CREAM. Text that does not parse leaves retVal empty and returns false.
    /// </summary>
    private static bool TryGetDescription(string value, out string retVal)
    {
      retVal = "";
      ColorCode colorCode;
      if (Enum.TryParse(value, out colorCode))
      {
        switch (colorCode)
        {
          case ColorCode.AME:
            retVal = ColorDescription.AMETHYST.ToString();
            break;
          case ColorCode.BGE:
            retVal = ColorDescription.BEIGE.ToString();
            break;
          case ColorCode.BLK:
            retVal = ColorDescription.BLACK.ToString();
            break;
          case ColorCode.BLU:
            retVal = ColorDescription.BLUE.ToString();
            break;
          case ColorCode.BRO:
            retVal = ColorDescription.BROWN.ToString();
            break;
          case ColorCode.BRZ:
            retVal = ColorDescription.BRONZE.ToString();
            break;
          case ColorCode.CAM:
            retVal = ColorDescription.CAMOUFLAGE.ToString();
            break;
          case ColorCode.COM:
            retVal = ColorDescription.CHROME.ToString();
            break;
          case ColorCode.CPR:
            retVal = ColorDescription.COPPER.ToString();
            break;
          case ColorCode.CRM:
            retVal = ColorDescription.CREAM.ToString();
            break;
          case ColorCode.GLD:
            retVal = ColorDescription.GOLD.ToString();
            break;
          case ColorCode.GRN:
            retVal = ColorDescription.GREEN.ToString();
            break;
          case ColorCode.GRY:
            retVal = ColorDescription.GRAY.ToString();
            break;
          case ColorCode.LAV:
            retVal = ColorDescription.LAVENDER.ToString();
            break;
          case ColorCode.MAR:
            retVal = ColorDescription.MAROON.ToString();
            break;
          case ColorCode.MUL:
            retVal = ColorDescription.MULTICOLORED.ToString();
            break;
          case ColorCode.MVE:
            retVal = ColorDescription.MAUVE.ToString();
            break;
          case ColorCode.ONG:
            retVal = ColorDescription.ORANGE.ToString();
            break;
          case ColorCode.PLE:
            retVal = ColorDescription.PURPLE.ToString();
            break;
          case ColorCode.PNK:
            retVal = ColorDescription.PINK.ToString();
            break;
          case ColorCode.RED:
            retVal = ColorDescription.RED.ToString();
            break;
          case ColorCode.SIL:
            retVal = ColorDescription.SILVER.ToString();
            break;
          case ColorCode.TAN:
            retVal = ColorDescription.TAN.ToString();
            break;
          case ColorCode.TEA:
            retVal = ColorDescription.TEAL.ToString();
            break;
          case ColorCode.TPE:
            retVal = ColorDescription.TAUPE.ToString();
            break;
          case ColorCode.TRQ:
            retVal = ColorDescription.TURQUOISE.ToString();
            break;
          case ColorCode.WHI:
            retVal = ColorDescription.WHITE.ToString();
            break;
          case ColorCode.YEL:
            retVal = ColorDescription.YELLOW.ToString();
            break;
        }
      }
      
      return !string.IsNullOrEmpty(retVal);
    }
  }
}
