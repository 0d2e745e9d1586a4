/*
 * List-view find options: match by param or string, partial match, wrap and nearest point.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

[Flags]
public enum LVFI
{
  PARAM = 0x0001,
  STRING = 0x0002,
  PARTIAL = 0x0008,
  WRAP = 0x0020,
  NEARESTXY = 0x0040,
}
