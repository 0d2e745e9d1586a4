/*
 * Tree item navigation selectors numbered one after another from 0 to 11, ROOT through
 * NEXTSELECTED; they are choices, not bit flags.
 */
namespace System.Native {
  public enum TVGN : int {
    ROOT = 0x0000, 
    NEXT = 0x0001, 
    PREVIOUS = 0x0002, 
    PARENT = 0x0003, 
    CHILD = 0x0004,
    FIRSTVISIBLE = 0x0005, 
    NEXTVISIBLE = 0x0006, 
    PREVIOUSVISIBLE = 0x0007, 
    DROPHILITE = 0x0008,
    CARET = 0x0009, 
    LASTVISIBLE = 0x000A, 
    NEXTSELECTED = 0x000B
  }
}
