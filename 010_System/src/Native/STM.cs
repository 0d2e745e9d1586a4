/*
 * Static control codes: 0 to 3, plus messages 368 to 372.
 */
namespace System.Native {
  public enum STM {
    CLICKED = 0, 
    DBLCLK = 1, 
    ENABLE = 2, 
    DISABLE = 3, 
    SETICON = 368, 
    GETICON = 369, 
    SETIMAGE = 370, 
    GETIMAGE = 371, 
    MSGMAX = 372
  }
}
