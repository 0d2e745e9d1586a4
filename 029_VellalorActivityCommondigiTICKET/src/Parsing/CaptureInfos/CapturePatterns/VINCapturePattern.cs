/*
 * Treats a captured VIN as already in final form: Format returns the value as captured. A Format
 * element in the XML is read into a field, and all other elements go to the base pattern.
 */
using System.Xml;

namespace Vellalor.Activity.Common.digiTICKET.Activities.Parsing.CaptureInfos.CapturePatterns
{
  public class VINCapturePattern : CapturePattern
  {

    #region Xml Consts
    private const string FORMAT = "Format";
    #endregion
    #region Private Fields
    private string _CustomFormat;
    #endregion

    public VINCapturePattern()
    {
      Pattern = null;
    }

    #region Public Methods
    /// <summary>
    /// No trimming or case change is applied, so null in gives null out.
    /// </summary>
    public override string Format(string value)
    {
      return value;
    }
    #endregion

    #region Protected Methods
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
