/*
 * Extended item state values; ALL shares the value 2 with DISABLED.
 */
namespace System.Native {
  public enum TVIS_EX : int {
    FLAT = 0x1, 
    DISABLED = 0x2, 
    ALL = 0x2
  }
}
