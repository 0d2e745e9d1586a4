/*
 * Region combine modes numbered 1 to 5.
 */
namespace System.Native {
  public enum RGN {
    AND = 0x01, 
    OR = 0x02, 
    XOR = 0x03, 
    DIFF = 0x04, 
    COPY = 0x05
  }
}
