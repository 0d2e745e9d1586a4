/*
 * Pen style values: 0 to 6 pick one dash pattern, and the end cap, join and GEOMETRIC bits sit
 * above them to be OR-ed in.
 */
namespace System.Native {
  [Flags]public enum PS:uint {
         SOLID = 0,
         DASH = 1,
         DOT = 2,
         DASHDOT = 3,
         DASHDOTDOT = 4,
         NULL = 5,
         INSIDEFRAME = 6,
         /// <summary>
         /// ENDCAP_ROUND and JOIN_ROUND are zero, so they are what remains when no cap or join bit
         /// is set.
         /// </summary>
         ENDCAP_ROUND = 0,
         ENDCAP_SQUARE = 256,
         ENDCAP_FLAT = 512,
         JOIN_ROUND = 0,
         JOIN_BEVEL = 4096,
         JOIN_MITER = 8192,
         GEOMETRIC = 65536,
    }
}
