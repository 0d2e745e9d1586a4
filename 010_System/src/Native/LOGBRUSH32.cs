/*
 * Brush description: style, color and hatch stored as raw values.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

public struct LOGBRUSH32
{
  public uint lbStyle;
  public COLORREF lbColor;
  public uint lbHatch;
}  
