/*
 * Link-item state bits, read and written through LITEM.state and stateMask.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

public enum LIS // : int
{
  FOCUSED = 0x00000001,
  ENABLED = 0x00000002,
  VISITED = 0x00000004,
  HOTTRACK = 0x00000008,
  DEFAULTCOLORS = 0x00000010,
}
