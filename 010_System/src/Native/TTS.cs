/*
 * Tooltip style bits from 0x01 to 0x100; 0x04 and 0x08 have no member.
 */
namespace System.Native {
  using System;

  [Flags]
  public enum TTS : int {
    ALWAYSTIP = 0x01, 
    NOPREFIX = 0x02, 
    NOANIMATE = 0x10, 
    NOFADE = 0x20, 
    BALLOON = 0x40, 
    CLOSE = 0x80, 
    USEVISUALSTYLE = 0x100
  }
}
