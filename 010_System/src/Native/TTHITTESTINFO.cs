/*
 * Hit test data: a window, a point and the tool info.
 */
namespace System.Native {
  public struct TTHITTESTINFO {
    public IntPtr hwnd; public POINT pt;
    public TOOLINFO_TOOLTIP ti;
  }
}
