/*
 * Tab hit test bits; ONITEM is the OR of icon and label, which is 6.
 */
namespace System.Native {
  using System;

  [Flags]
  public enum TCHT : int {
    NOWHERE = 0x0001, 
    ONITEMICON = 0x0002, 
    ONITEMLABEL = 0x0004, 
    ONITEM = (ONITEMICON | ONITEMLABEL)
  }
}
