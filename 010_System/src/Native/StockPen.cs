/*
 * Stock pen indices 6 to 8, plus 19 for DC.
 */
namespace System.Native {
  public enum StockPen {
    WHITE = 6, 
    BLACK = 7, 
    NULL = 8, 
    DC = 19
  }
}
