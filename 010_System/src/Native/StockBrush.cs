/*
 * Stock brush indices; NULL and HOLLOW share 5, and DC is 18.
 */
namespace System.Native {
  public enum StockBrush {
    WHITE = 0, 
    LTGRAY = 1, 
    GRAY = 2, 
    DKGRAY = 3, 
    BLACK = 4, 
    NULL = 5, 
    HOLLOW = 5, 
    DC = 18
  }
}
