/*
 * Selector values 0 to 2 for device metrics, width and height.
 */
namespace System.Native {
  public enum PTM : uint {
    DEVICEMETRICS = 0x0000, 
    WIDTH = 0x0001, 
    HEIGHT = 0x0002
  }
}
