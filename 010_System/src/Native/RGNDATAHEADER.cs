/*
 * Header fields laid out sequentially for native interop, ending with a bounding RECT.
 */
namespace System.Native {
  using System.Native;
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential)]
  public struct RGNDATAHEADER {
    public int dwSize;
    public int iType;
    public int nCount;
    public int nRgnSize;
    public RECT rcBound;
  }
}
