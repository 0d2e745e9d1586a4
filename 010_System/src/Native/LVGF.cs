/*
 * Mask bits that say which LVGROUP fields are valid.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

[Flags]
public enum LVGF // : int
{
  NONE = 0x00000000,
  HEADER = 0x00000001,
  FOOTER = 0x00000002,
  STATE = 0x00000004,
  ALIGN = 0x00000008,
  GROUPID = 0x00000010,
}
