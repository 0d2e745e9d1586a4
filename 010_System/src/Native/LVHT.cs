/*
 * List-view hit-test result bits, with combined masks for items and groups.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

[Flags]
public enum LVHT : uint
{
  NOWHERE = 0x00000001,
  ONITEMICON = 0x00000002,
  ONITEMLABEL = 0x00000004,
  ONITEMSTATEICON = 0x00000008,
  /// <summary>
  /// 0x2 | 0x4 | 0x8 gives 0xE.
  /// </summary>
  ONITEM = ONITEMICON | ONITEMLABEL | ONITEMSTATEICON,

  /// <summary>
  /// Shares the value 0x8 with ONITEMSTATEICON, so the two names cannot be told apart in a result.
  /// </summary>
  ABOVE = 0x00000008,
  BELOW = 0x00000010,
  TORIGHT = 0x00000020,
  TOLEFT = 0x00000040,
  GROUP_HEADER = 0x10000000,
  GROUP_FOOTER = 0x20000000, 
  GROUP_COLLAPSE = 0x40000000,
  GROUP_BACKGROUND = 0x80000000,
  /// <summary>
  /// Combines the top four bits into 0xF0000000.
  /// </summary>
  GROUP = GROUP_HEADER | GROUP_FOOTER | GROUP_COLLAPSE | GROUP_BACKGROUND
}
