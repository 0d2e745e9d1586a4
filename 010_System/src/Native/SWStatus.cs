/*
 * Status codes 1 to 4 for a parent opening or closing and for zoom changes.
 */
namespace System.Native {
  public enum SWStatus {
    PARENTCLOSING = 1, 
    OTHERZOOM = 2, 
    PARENTOPENING = 3, 
    OTHERUNZOOM = 4
  }
}
