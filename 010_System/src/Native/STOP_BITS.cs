/*
 * Stop bit settings stored in a byte and numbered 0 to 2.
 */
namespace System.Native {
  internal enum STOP_BITS : byte {
    ONE = 0,
    ONE5 = 1,
    TWO = 2
  }
}
