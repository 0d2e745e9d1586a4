/*
 * Scroll option bits 0x1, 0x2, 0x4 and 0x10, combinable with OR.
 */
namespace System.Native {
  using System;

  [Flags]
  public enum SWFlags : int {
    SCROLLCHILDREN = 0x0001, 
    INVALIDATE = 0x0002, 
    ERASE = 0x0004, 
    SMOOTHSCROLL = 0x0010
  }
}
