/*
 * Mask bits that say which LITEM fields hold valid data.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

public enum LIF // : int
{
  ITEMINDEX = 0x00000001,
  STATE = 0x00000002,
  ITEMID = 0x00000004,
  URL = 0x00000008,
}
