/*
 * Toolbar button info: a mask, command, image, state and style bytes, a width, a param, and a text
 * pointer with its length.
 */
namespace System.Native {
  using Runtime.InteropServices;
  using System;

  public struct TBBUTTONINFO {
    public uint cbSize;
    public int dwMask;
    public int idCommand;
    public int iImage;
    public byte fsState;
    public byte fsStyle;
    public short cx;
    public IntPtr lParam;
    public IntPtr Text;
    public int TextLength;
  }
}
