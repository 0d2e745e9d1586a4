/*
 * Picks one of four font sizes; Normal is the default zero value.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing
{
  public enum FontSize
  {
    Normal,
    Small,
    Large,
    ExtraLarge
  }
}
