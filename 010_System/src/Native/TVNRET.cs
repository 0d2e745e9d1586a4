/*
 * Return values DEFAULT 0, SKIPOLD 1 and SKIPNEW 2.
 */
namespace System.Native {
  public enum TVNRET : int {
    DEFAULT = 0, SKIPOLD = 1, SKIPNEW = 2
  }
}
