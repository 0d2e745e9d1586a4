
/*
 * Pairs an enumerated font's logical description with its text metrics and font type.
 */
namespace System.Native;

public struct LOGFONT_FAMILY_ITEM
{
  public ENUMLOGFONT    EnumLogFont;
  public NEWTEXTMETRIC  NewTextMetric;
  public FONTTYPE       FontType;
}
