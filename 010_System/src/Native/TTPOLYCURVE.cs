/*
 * A curve record holding a type, a point count and a one-element POINTFX array marshaled inline.
 */
namespace System.Native {
  using Runtime.InteropServices;

  public struct TTPOLYCURVE {
    public ushort wType;
    public ushort cpfx;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst=1)]
    public POINTFX[] apfx;
  }
}
