/*
 * List-view arrange modes; this is not a Flags enum.
 */
namespace System.Native;

public enum LVA /* : int */
{
  DEFAULT = 0x0000,
  ALIGNLEFT = 0x0001,
  ALIGNTOP = 0x0002,
  /// <summary>
  /// The value 0x5 is its own mode, not ALIGNLEFT combined with another bit.
  /// </summary>
  SNAPTOGRID = 0x0005,
}
