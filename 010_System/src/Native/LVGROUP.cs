using System.Diagnostics.CodeAnalysis;

namespace System.Native;

/// <summary>
/// List-view group record; mask holds LVGF bits that say which fields apply.
/// </summary>
public struct LVGROUP
{
  public int        cbSize;
  public LVGF       mask;
  /// <summary>
  /// The header is passed as a raw pointer with cchHeader, while the footer marshals as a managed
  /// string.
  /// </summary>
  public nint       pszHeader;
  public int        cchHeader;
  public string     pszFooter;
  public int        cchFooter;
  public int        iGroupId;
  public uint       stateMask;
  public uint       state;
  public LVGA       uAlign;
}
