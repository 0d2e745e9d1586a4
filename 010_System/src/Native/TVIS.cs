/*
 * Tree item state bits.
 */
namespace System.Native {
  using System;

  [Flags]
  public enum TVIS : int {
    SELECTED = 0x0002, 
    CUT = 0x0004, 
    DROPHILITED = 0x0008, 
    BOLD = 0x0010, 
    EXPANDED = 0x0020, 
    EXPANDEDONCE = 0x0040, 
    EXPANDPARTIAL = 0x0080, 
    OVERLAYMASK = 0x0F00, 
    STATEIMAGEMASK = 0xF000, 
    /// <summary>
    /// UNCHECKED 0x1000 and CHECKED 0x2000 lie inside STATEIMAGEMASK 0xF000, which USERMASK
    /// repeats, so mask with it before comparing.
    /// </summary>
    UNCHECKED = 0x1000, 
    CHECKED = 0x2000, 
    USERMASK = 0xF000
  }
}
