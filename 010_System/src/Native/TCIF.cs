/*
 * Tab item mask bits from 0x1 to 0x10, with NONE as zero.
 */
namespace System.Native {
  using System;

  [Flags]
  public enum TCIF : int {
    NONE = 0x00000000,
    TEXT = 0x00000001,
    IMAGE = 0x00000002,
    RTLREADING = 0x00000004,
    PARAM = 0x00000008,
    STATE = 0x00000010
  }
}
