/*
 * Stock font indices from 10 to 17, with no member at 15.
 */
namespace System.Native {
  public enum StockFont {
    OEM_FIXED = 10, 
    ANSI_FIXED = 11, 
    ANSI_VAR = 12, 
    SYSTEM = 13, 
    DEVICE_DEFAULT = 14, 
    SYSTEM_FIXED = 16, 
    DEFAULT_GUI = 17
  }
}
