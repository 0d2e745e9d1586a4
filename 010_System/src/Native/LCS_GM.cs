/*
 * Gamut-match intents as single bits; same values as LCSGAMUTMATCH under shorter names.
 */
namespace System.Native;

public enum LCS_GM /* : int */
{
  BUSINESS = 0x00000001,
  GRAPHICS = 0x00000002,
  IMAGES = 0x00000004,
  COLORIMETRIC = 0x00000008,
}
