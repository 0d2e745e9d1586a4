/*
 * A Unicode sequential layout holding a size, a title bitmap, a character count and a native
 * pointer to the title.
 */
namespace System.Native {
  using System.Runtime.InteropServices;
  using System;

  [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
  public struct TTGETTITLE {
    public int dwSize;
    public uint uTitleBitmap;
    public uint cch;
    public nint pszTitle;
  }
}
