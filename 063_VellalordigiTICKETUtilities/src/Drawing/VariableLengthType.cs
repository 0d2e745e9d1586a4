namespace Vellalor.digiTICKET.Utilities.Drawing
{
  /// <summary>
  /// Ways a length is measured: sized to content, fixed, filling the space, or a share of it.
  /// </summary>
  public enum VariableLengthType
  {
    AutoSize,
    Absolute,
    Stretch,
    Percent
  }
}
