/*
 * List-view background image flags, made of a source field, a style field and a tile-offset bit.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

[Flags]
public enum LVBKIF //: int
{
  SOURCE_NONE = 0x00000000,
  SOURCE_HBITMAP = 0x00000001,
  SOURCE_URL = 0x00000002,
  /// <summary>
  /// Mask the value with SOURCE_MASK or STYLE_MASK before comparing, because SOURCE_NONE and
  /// STYLE_NORMAL are both zero.
  /// </summary>
  SOURCE_MASK = 0x00000003,
  STYLE_NORMAL = 0x00000000,
  STYLE_TILE = 0x00000010,
  STYLE_MASK = 0x00000010,
  FLAG_TILEOFFSET = 0x00000100,
}
