/*
 * Color-space type and gamut-match intent values used by LOGCOLORSPACE.
 */
namespace System.Native;

public enum LCSCSTYPE /* : int */
{
  /// <summary>
  /// Calibrated RGB is the only type listed, and its value is zero.
  /// </summary>
  LCS_CALIBRATED_RGB = 0x00000000
}

public enum LCSGAMUTMATCH /* : int */
{
  LCS_GM_BUSINESS = 0x00000001,
  LCS_GM_GRAPHICS = 0x00000002,
  LCS_GM_IMAGES = 0x00000004,
  LCS_GM_ABS_COLORIMETRIC = 0x00000008,
}
