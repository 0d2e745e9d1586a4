/*
 * Names nine ways a length can be sized; Auto is the default zero value.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing
{
  public enum VariableLengthType
  {
    Auto,
    Absolute,
    Stretch,
    Percent,
    Unspecified,
    AutoFill,
    Minimum,
    RelativeMax,
    RelativePortion
  }
}
