/*
 * Formats a captured ID type as its numeric IdType value in string form, or null when the
 * converter cannot recognise the input.
 */
using Vellalor.digiTICKET.Decoding.DriversLicense;

namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns
{
  public class IdTypeCapturePattern : CapturePattern
  {
    public override string Format(string value)
    {
      string formattedValue = null;

      IdType idType;
      if (IdTypeConverter.TryConvert(value, out idType))
      {
        formattedValue = ((int)idType).ToString();
      }
      return formattedValue;
    }
  }
}
