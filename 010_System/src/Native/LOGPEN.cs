/*
 * Pen description made of a style, a width given as a POINT, and a color, all held in private
 * fields.
 */
using System.Diagnostics.CodeAnalysis;

namespace System.Native;

public struct LOGPEN
{
  private PS lopnStyle;
  private POINT lopnWidth;
  private COLORREF lopnColor;
}
