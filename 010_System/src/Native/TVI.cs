/*
 * Special insertion positions -65536 to -65533, counting up from ROOT.
 */
namespace System.Native {
  public enum TVI : int {
    ROOT = -65536, 
    FIRST = -65535,
    LAST = -65534,
    SORT = -65533
  }
}
