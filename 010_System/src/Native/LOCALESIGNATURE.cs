/*
 * Locale font signature made of three fixed-size int arrays, which marshal inline.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace System.Native;

public struct LOCALESIGNATURE
{
  /// <summary>
  /// Four ints of Unicode subset bits, followed by two-int code-page bitfields for the default and
  /// supported sets.
  /// </summary>
  [MarshalAs (UnmanagedType.ByValArray, SizeConst = 4)]
  public int[] lsUsb;
  [MarshalAs (UnmanagedType.ByValArray, SizeConst = 2)]
  public int[] lsCsbDefault;
  [MarshalAs (UnmanagedType.ByValArray, SizeConst = 2)]
  public int[] lsCsbSupported;
}
