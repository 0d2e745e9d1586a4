/*
 * A tree notification header followed by the TVITEM it concerns.
 */
namespace System.Native {
  using Windows.Forms;
  using System.Windows.Forms;

  public struct TVDISPINFO {
    public NMHDR hdr;
    public TVITEM item;
  }
}
