/*
 * Item part ids; only TVGIPR_BUTTON, with value 1, is defined.
 */
namespace System.Native {
  public enum TVITEMPART : int {
    TVGIPR_BUTTON = 0x0001
  }
}
