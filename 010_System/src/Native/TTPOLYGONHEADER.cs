/*
 * A polygon header holding cb, dwType and a starting POINTFX.
 */
namespace System.Native {
  public struct TTPOLYGONHEADER {
    public int cb;
    public int dwType;
    public POINTFX pfxStart;
  }
}
