/*
 * Local memory allocation flags.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

[Flags]
public enum LMEM /* : int */
{
  FIXED = 0x0000,
  /// <summary>
  /// LPTR equals ZEROINIT alone because FIXED is zero, so OR-ing in FIXED adds nothing.
  /// </summary>
  LPTR = LMEM.ZEROINIT,
  ZEROINIT = 0x0040
}
