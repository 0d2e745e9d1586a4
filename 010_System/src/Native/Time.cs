/*
 * Time format bits from 0x01 to 0x20, one per unit, combinable with OR.
 */
namespace System.Native {
  using System;

  [Flags]
  internal enum TIME : uint {
    MS = 0x0001, 
    SAMPLES = 0x0002, 
    BYTES = 0x0004, 
    SMPTE = 0x0008, 
    MIDI = 0x0010, 
    TICKS = 0x0020
  }
}
