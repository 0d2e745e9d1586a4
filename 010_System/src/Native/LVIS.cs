/*
 * List-view item state bits plus two packed index fields.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

[Flags]
public enum LVIS // : int
{
  FOCUSED = 0x0001,
  SELECTED = 0x0002,
  CUT = 0x0004,
  DROPHILITED = 0x0008,
  GLOW = 0x0010,
  ACTIVATING = 0x0020,
  /// <summary>
  /// Overlay and state-image indexes each take a 4-bit field, at bits 8 to 11 and 12 to 15.
  /// </summary>
  OVERLAYMASK = 0x0F00,
  STATEIMAGEMASK = 0xF000,
}
