/*
 * Static control notification codes 0 to 3, matching the first four values of STM.
 */
namespace System.Native {
  public enum STN {
    CLICKED = 0, 
    DBLCLK = 1, 
    ENABLE = 2, 
    DISABLE = 3
  }
}
