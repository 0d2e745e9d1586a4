/*
 * Child count markers: 0 or 1, or the negative callback and auto values.
 */
namespace System.Native {
  public enum TVI_CHILDITEMS : int {
    ZERO = 0x0000, ONE = 0x0001,
    CHILDRENCALLBACK = -1, CHILDRENAUTO = -2
  }
}
