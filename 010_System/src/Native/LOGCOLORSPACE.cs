/*
 * Logical color space: signature, version, size, type, intent, endpoints, per-channel gamma and a
 * profile file name.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace System.Native;

/* https://docs.microsoft.com/en-us/windows/win32/api/wingdi/ns-wingdi-logcolorspacea */
public struct LOGCOLORSPACE
{
  public int        lcsSignature;
  public int        lcsVersion;
  /// <summary>
  /// The size field is part of the structure, so callers are expected to fill it with the
  /// marshalled size.
  /// </summary>
  public int        lcsSize;
  public LCSCSTYPE  lcsCSType;
  public LCSGAMUTMATCH lcsIntent;
  public CIEXYZTRIPLE lcsEndpoints;
  public int        lcsGammaRed;
  public int        lcsGammaGreen;
  public int        lcsGammaBlue;
  /// <summary>
  /// A fixed 260-char inline buffer; an array of any other length does not match the declared
  /// layout.
  /// </summary>
  [MarshalAs (UnmanagedType.ByValArray, SizeConst = 260)]
  public char[]  lcsFilename;
}
