/*
 * Tooltip icon kinds 0 to 6, with the small variants before the large ones.
 */
namespace System.Native {
  public enum TTI : int {
    NONE = 0, 
    INFO = 1, 
    WARNING = 2, 
    ERROR = 3, 
    INFO_LARGE = 4, 
    WARNING_LARGE = 5, 
    ERROR_LARGE = 6
  }
}
