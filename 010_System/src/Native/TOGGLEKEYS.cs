/*
 * A sequential two-field struct that pairs a size count with TKF flags.
 */
namespace System.Native {
  using System.Native;
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
  internal struct TOGGLEKEYS {
    public int cbSize;
    public TKF dwFlags;
  }
}
