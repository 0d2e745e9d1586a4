/*
 * Describes a tooltip tool: flags, owner window, id, area rectangle, instance, text, param and a
 * reserved pointer.
 */
namespace System.Native {
  using System.Windows.Forms;
  using System;

  public struct TOOLINFO {
    public int cbSize;
    public TTF uFlags;
    public IntPtr hwnd;
    public IntPtr uId;
    public RECT rect;
    public IntPtr hinst;
    public string lpszText;
    public IntPtr lParam;
    public IntPtr lpReserved;
  }
}
