/*
 * Expand actions where TOGGLE is 3, which is COLLAPSE | EXPAND, plus two higher option bits.
 */
namespace System.Native {
  public enum TVE : int {
    COLLAPSE = 0x0001, 
    EXPAND = 0x0002, 
    TOGGLE = 0x0003, 
    EXPANDPARTIAL = 0x4000, 
    COLLAPSERESET = 0x8000
  }
}
