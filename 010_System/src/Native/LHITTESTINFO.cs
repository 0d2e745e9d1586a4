/*
 * Hit-test input and output for a link control: a point and the link item found there.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

public struct LHITTESTINFO
{
  public POINT pt;
  public LITEM item;
}
