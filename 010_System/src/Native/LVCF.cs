/*
 * Mask bits that say which column fields are valid.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

[Flags]
public enum LVCF
{
  FMT = 0x0001,
  WIDTH = 0x0002,
  TEXT = 0x0004,
  SUBITEM = 0x0008,
  IMAGE = 0x0010,
  ORDER = 0x0020,
}
