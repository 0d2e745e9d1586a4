/*
 * Pairs a LUID with its SE_PRIVILEGE attribute flags.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

public struct LUID_AND_ATTRIBUTES
{
  public LUID Luid;
  public SE_PRIVILEGE Attributes;
}
