/*
 * An item change notification: a header, a changed mask, the item, its new and old state, and a
 * param.
 */
namespace System.Native {
  public struct TVITEMCHANGE {
    public NMHDR hdr;
    public uint uChanged;
    public IntPtr hItem;
    public uint uStateNew;
    public uint uStateOld;
    public IntPtr lParam;
  }
}
