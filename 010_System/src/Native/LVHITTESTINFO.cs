/*
 * List-view hit-test record whose point is split into two int fields.
 */
namespace System.Native;

public struct LVHITTESTINFO
{
  public int pt_x;
  public int pt_y;
  /// <summary>
  /// On return, holds LVHT bits describing where pt_x, pt_y fell.
  /// </summary>
  public LVHT flags;
  public int iItem;
  public int iSubItem;
}
