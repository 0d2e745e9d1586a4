/*
 * Tree hit test position bits.
 */
namespace System.Native {
  public enum TVHT : int {
    NOWHERE = 0x0001, 
    ONITEMICON = 0x0002, 
    ONITEMLABEL = 0x0004, 
    /// <summary>
    /// ONITEM is 70, which is 0x46: ONITEMICON, ONITEMLABEL and ONITEMSTATEICON together.
    /// </summary>
    ONITEM = 70, 
    ONITEMINDENT = 0x0008,
    ONITEMBUTTON = 0x0010, 
    ONITEMRIGHT = 0x0020, 
    ONITEMSTATEICON = 0x0040, 
    ABOVE = 0x0100, 
    BELOW = 0x0200, 
    TORIGHT = 0x0400, 
    TOLEFT = 0x0800
  }
}
