/*
 * Sizes a user control from the minimum size its child controls need, with a fixed fallback, plus
 * padding and border.
 */
using System;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
  internal class MetroUserControlRenderer : MetroRendererBase<IMetroUserControl>
  {
    private static IMetroRenderer _Default = new MetroUserControlRenderer();

    protected override Size GetPreferredSize(IMetroUserControl owner, Size proposedSize)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");
      var result = GetMinContainerSize(owner.Controls);
      // When the children report an empty size, such as when there are no children, the control
      // still gets 100 by 100 pixels of content area before padding and border are added.
      if (result == Size.Empty)
        result = new Size(100, 100);
      return result.Inflate(owner.Padding + owner.CurrentBorderThickness);
    }

    public static IMetroRenderer Default
    {
      get { return _Default; }
    }
  }
}
