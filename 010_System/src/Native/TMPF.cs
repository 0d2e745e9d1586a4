/*
 * Font property bits 1, 2, 4 and 8 stored in a byte and combinable with OR.
 */
namespace System.Native {
  using System;

  [Flags]
  public enum TMPF : byte {
    FIXED_PITCH = 1,
    VECTOR = 2,
    TRUE_TYPE = 4,
    DEVICE = 8,
  }
}
