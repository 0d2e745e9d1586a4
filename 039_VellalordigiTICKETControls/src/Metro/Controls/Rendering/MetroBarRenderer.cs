/*
 * Draws a range bar by filling the part of its bounds that matches the owner's value within its
 * minimum and maximum, using the bar color and theme. Vertical bars are sized in rotated
 * coordinates and rotated back, and backward bars are turned 180 degrees inside the bounds, before
 * the base renderer runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
  internal class MetroBarRenderer : MetroRendererBase<IMetroBar>
  {
    private static IMetroRenderer _Default = new MetroBarRenderer();

    protected override bool IsChildComponent
    {
      get { return true; }
    }

    protected override Size GetPreferredSize(IMetroBar owner, Size preferredSize)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");
      var result = new Size();
      // The preferred size is only the padding plus the current border thickness, so the passed-in
      // preferred size is not used.
      result = result.Inflate(owner.Padding + owner.CurrentBorderThickness);
      return result;
    }

    protected override void RenderContent(Graphics graphics, IMetroBar owner, Rectangle bounds)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");
      // Worked example: Minimum 0, Maximum 200, Value 50 gives 0.25. With a 400-pixel bar that
      // makes a 100-pixel fill.
      var rate = ((float)owner.Value - owner.Minimum) / (owner.Maximum - owner.Minimum);
      // At or below the minimum nothing is filled, but the base content is still rendered.
      if (rate > 0.0f)
      {
        var isHorizontal = owner.Orientation == Orientation.Horizontal;
        var isBackward = owner.FlowDirection == MetroRangeFlowDirection.Backward;
        var rootBar = bounds;
        // The fill length is always taken from Width, so a vertical bar is rotated first to make
        // Width run along its long axis.
        if (!isHorizontal)
          ShapeHelper.Rotate(ref rootBar);
        var valueBar = new Rectangle(rootBar.X, rootBar.Y, (int)(rate * rootBar.Width), rootBar.Height);
        var shape = valueBar;
        if (!isHorizontal)
          ShapeHelper.Rotate(ref shape);
        // Only the finished shape is turned, which puts the fill at the far end of the unchanged
        // bounds.
        if (isBackward)
          bounds.RotateIn(RotateFlipType.Rotate180FlipNone, ref shape);
        ShapeRendering.RenderFilledRectangle(graphics, owner.Style.Theme, owner.BarColor, shape);
      }
      base.RenderContent(graphics, owner, bounds);
    }

    public static IMetroRenderer Default
    {
      get { return _Default; }
    }
  }
}
