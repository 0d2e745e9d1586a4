/*
 * An item handle, a rectangle and a part id, used to request the rectangle of an item part.
 */
namespace System.Native {
  public struct TVGETITEMPARTRECTINFO {
    public IntPtr hti; public RECT prc; public TVITEMPART partID;
  }
}
