/*
 * A sequential two-field struct that pairs a size count with SKF flags.
 */
namespace System.Native {
  using System.Runtime.InteropServices;

  [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
  internal struct STICKYKEYS {
    public int cbSize;
    public SKF dwFlags;
  }
}
