/*
 * Link-control item record whose ID and URL are inline fixed-length char buffers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace System.Native;

public struct LITEM
{
  /// <summary>
  /// Holds LIF bits that say which of the following fields apply.
  /// </summary>
  public uint mask;
  public int iLink;
  public uint state;
  public uint stateMask;
  /// <summary>
  /// SizeConst fixes the marshalled length. An array shorter than this fails to marshal, and a
  /// longer one is cut off, so 48 and 2086 must match the native layout.
  /// </summary>
  [MarshalAs (UnmanagedType.ByValArray, SizeConst = 48)]
  public char[] szID;
  [MarshalAs (UnmanagedType.ByValArray, SizeConst = 2086)]
  public char[] szUrl;
}
