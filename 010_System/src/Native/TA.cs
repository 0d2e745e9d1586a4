/*
 * Text alignment bits; LEFT, TOP and NOUPDATECP are the zero defaults.
 */
namespace System.Native {
  using System;

  [Flags]
  public enum TA : uint {
    NOUPDATECP = 0,
    UPDATECP = 1,
    LEFT = 0,
    RIGHT = 2,
    CENTER = 6,
    TOP = 0,
    BOTTOM = 8,
    /// <summary>
    /// BASELINE is 24, which contains BOTTOM's 8 bit, so a mask test for BOTTOM also matches
    /// BASELINE.
    /// </summary>
    BASELINE = 24,
    RTLREADING = 256
  }
}
