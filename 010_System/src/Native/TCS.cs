/*
 * Tab control style bits, combined with OR.
 */
namespace System.Native {
  using System.Native;
  using System;

  [Flags]
  internal enum TCS : int {
    SCROLLOPPOSITE = 0x0001, 
    BOTTOM = 0x0002, 
    /// <summary>
    /// RIGHT and BOTTOM share 0x0002, so the bit alone does not tell which one was set.
    /// </summary>
    RIGHT = 0x0002, 
    MULTISELECT = 0x0004, 
    FLATBUTTONS = 0x0008, 
    FORCEICONLEFT = 0x0010, 
    FORCELABELLEFT = 0x0020, 
    HOTTRACK = 0x0040, 
    VERTICAL = 0x0080, 
    /// <summary>
    /// TABS, SINGLELINE and RIGHTJUSTIFY are zero, so they are the defaults, and a mask test
    /// against any of them is always false.
    /// </summary>
    TABS = 0x0000, 
    BUTTONS = 0x0100, 
    SINGLELINE = 0x0000, 
    MULTILINE = 0x0200, 
    RIGHTJUSTIFY = 0x0000, 
    FIXEDWIDTH = 0x0400, 
    RAGGEDRIGHT = 0x0800, 
    FOCUSONBUTTONDOWN = 0x1000, 
    OWNERDRAWFIXED = 0x2000, 
    TOOLTIPS = 0x4000, 
    FOCUSNEVER = 0x8000
  }
}
