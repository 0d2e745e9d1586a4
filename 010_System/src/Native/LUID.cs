/*
 * Locally unique identifier split into a low and a high 32-bit half.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

public struct LUID
{
  public uint LowPart;
  public uint HighPart;
}
