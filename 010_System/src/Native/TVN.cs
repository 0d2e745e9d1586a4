/*
 * Tree notifications: -452 to -460 in sequence, then KEYDOWN and later events running from -412
 * down to -420, with gaps.
 */
namespace System.Native {
  public enum TVN : int {
    GETDISPINFO = -452, 
    SETDISPINFO = -453, 
    ITEMEXPANDING = -454, 
    ITEMEXPANDED = -455, 
    BEGINDRAG = -456, 
    BEGINRDRAG = -457, 
    DELETEITEM = -458, 
    BEGINLABELEDIT = -459, 
    ENDLABELEDIT = -460, 
    KEYDOWN = -412, 
    GETINFOTIP = -414, 
    SINGLEEXPAND = -415, 
    ITEMCHANGING = -417, 
    ITEMCHANGED = -419, 
    ASYNCDRAW = -420
  }
}
