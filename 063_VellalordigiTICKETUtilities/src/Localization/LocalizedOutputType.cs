/*
 * Internal choice of Normal, Shrink or Full output; Normal is the default.
 */
namespace Vellalor.digiTICKET.Utilities.Localization
{
  enum LocalizedOutputType
  {
    Normal,
    Shrink,
    Full
  }
}
