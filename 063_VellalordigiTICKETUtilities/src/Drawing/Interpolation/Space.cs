namespace Vellalor.digiTICKET.Utilities.Drawing.Interpolation
{
  /// <summary>
  /// Frame a transform is taken relative to.
  /// </summary>
  public enum Space
  {
    World, // transforms relative to world space
    Self   // transforms relative to self space
  }
}
