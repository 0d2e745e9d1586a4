/*
 * Palette header followed by a single inline entry slot.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace System.Native;

public struct LOGPALETTE
{
  public ushort palVersion;
  public ushort palNumEntries;
  /// <summary>
  /// SizeConst is 1, so only one PALETTEENTRY marshals inline even when palNumEntries is larger.
  /// </summary>
  [MarshalAs (UnmanagedType.ByValArray, SizeConst = 1)]
  public PALETTEENTRY[] palPalEntry;
}
