/*
 * Extended tab style bits 0x1 and 0x2.
 */
namespace System.Native {
  using System;

  [Flags]
  internal enum TCS_EX : int {
    FLATSEPARATORS = 0x00000001, 
    REGISTERDROP = 0x00000002
  }
}
