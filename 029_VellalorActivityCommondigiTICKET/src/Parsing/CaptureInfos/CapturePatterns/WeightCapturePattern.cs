/*
 * Converts a captured weight into a pound figure through DecodedWeight.TryParseWeight, using an
 * optional format read from a Format XML element.
 */
using System.Xml;
using Vellalor.Activity.Common.digiTICKET.Activities.Parsing.DecodedObjects;

namespace Vellalor.Activity.Common.digiTICKET.Activities.Parsing.CaptureInfos.CapturePatterns
{
  public class WeightCapturePattern : CapturePattern
  {
    #region Xml Consts
    private const string FORMAT = "Format";
    #endregion
    #region Private Fields
    /// <summary>
    /// Stays null unless a Format element was read, and is passed to TryParseWeight either way.
    /// </summary>
    private string _CustomFormat;
    #endregion

    public WeightCapturePattern()
    {
      Pattern = null;
    }

    #region Public Methods
    /// <summary>
    /// Returns null when parsing fails; otherwise it returns Lbs as text from ToString().
    /// </summary>
    public override string Format(string value)
    {
      string retValue = null;

      DecodedWeight temp;
      if (DecodedWeight.TryParseWeight(value, _CustomFormat, out temp))
      {
        retValue = temp.Lbs.ToString();
      }

      return retValue;
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Only Format is handled here, and every other element goes to the base pattern.
    /// </summary>
    protected override void SetValueFromXml(XmlReader reader)
    {
      switch (reader.Name)
      {
        case FORMAT:
          _CustomFormat = reader.ReadElementContentAsString();
          break;
        default:
          base.SetValueFromXml(reader);
          break;
      }
    }
    #endregion
  }
}
