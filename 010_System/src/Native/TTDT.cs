/*
 * Tooltip delay selectors 0 to 3, with AUTOMATIC as zero.
 */
namespace System.Native {
  public enum TTDT {
    AUTOMATIC = 0, 
    RESHOW = 1, 
    AUTOPOP = 2, 
    INITIAL = 3
  }
}
