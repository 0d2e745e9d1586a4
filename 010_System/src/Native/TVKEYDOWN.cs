/*
 * A key notification: a header, a 16-bit virtual key and flags.
 */
namespace System.Native {
  public struct TVKEYDOWN {
    public NMHDR hdr;
    public short wVKey;
    public uint flags;
  }
}
