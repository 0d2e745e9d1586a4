/*
 * The cause of a tree change: unknown, by mouse or by keyboard.
 */
namespace System.Native {
  public enum TVC : int {
    UNKNOWN = 0x000, 
    BYMOUSE = 0x001, 
    BYKEYBOARD = 0x002
  }
}
