/*
 * Holds a pair of window styles: the old WS value and the new one.
 */
namespace System.Native {
  public struct STYLESTRUCT {
    public WS styleOld;
    public WS styleNew;
  }
}
