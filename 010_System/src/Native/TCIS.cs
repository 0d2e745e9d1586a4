/*
 * Tab item state bits: none, button pressed and highlighted.
 */
namespace System.Native {
  using System;

  [Flags]
  public enum TCIS : int {
    NONE = 0x0000, 
    BUTTONPRESSED = 0x0001, 
    HIGHLIGHTED = 0x0002
  }
}
