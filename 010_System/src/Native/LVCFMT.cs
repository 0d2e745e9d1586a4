/*
 * Column format bits: justification in the low two bits, plus image flags.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

[Flags]
public enum LVCFMT
{
  LEFT = 0x0000,
  RIGHT = 0x0001,
  CENTER = 0x0002,
  /// <summary>
  /// Compare (value &amp; JUSTIFYMASK) against LEFT, RIGHT or CENTER, because LEFT is zero.
  /// </summary>
  JUSTIFYMASK = 0x0003,
  IMAGE = 0x0800,
  BITMAP_ON_RIGHT = 0x1000,
  COL_HAS_IMAGES = 0x8000,
}
