/*
 * Window positioning flags, combined with OR.
 */
namespace System.Native {
  using System.Native;
  using System;

  [Flags]
  public enum SWP : int {
    NOSIZE = 0x0001, 
    NOMOVE = 0x0002, 
    NOZORDER = 0x0004, 
    NOREDRAW = 0x0008, 
    NOACTIVATE = 0x0010, 
    FRAMECHANGED = 0x0020, 
    /// <summary>
    /// DRAWFRAME shares 0x0020 with FRAMECHANGED, so the two cannot be told apart once combined.
    /// </summary>
    DRAWFRAME = 0x0020, 
    SHOWWINDOW = 0x0040, 
    HIDEWINDOW = 0x0080, 
    NOCOPYBITS = 0x0100, 
    NOOWNERZORDER = 0x0200, 
    /// <summary>
    /// NOREPOSITION shares 0x0200 with NOOWNERZORDER, so a test for either one checks the same bit.
    /// </summary>
    NOREPOSITION = 0x0200, 
    NOSENDCHANGING = 0x0400, 
    UNDEFINED_1 = 0x0800, 
    UNDEFINED_2 = 0x1000, 
    DEFERERASE = 0x2000, 
    ASYNCWINDOWPOS = 0x4000, 
    CHANGEWINDOWSTATE = 0x8000
  }
}
