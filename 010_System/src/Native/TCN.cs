/*
 * Tab control notification codes -550 to -552.
 */
namespace System.Native {
  using System.Native;

  public enum TCN : int {
    KEYDOWN = -550, 
    SELCHANGE = -551, 
    SELCHANGING = -552
  }
}
