/*
 * A tree hit test: the input point, plus result flags and an item handle.
 */
namespace System.Native {
  public struct TVHITTESTINFO {
    public POINT pt;
    public TVHT flags;
    public IntPtr hItem;
  }
}
