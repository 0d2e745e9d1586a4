/*
 * Computes border geometry and paints control borders with pens cached by a theme. Both
 * owner-based Render overloads pass their values to the theme-based overload. That overload draws
 * one rectangle when all four sides share a thickness and color, and otherwise draws up to four
 * separate lines built by GetBorderLines. GetBorderBounds places a uniform stroke inside a
 * rectangle. GetBorderedBounds derives an outer and an inner rectangle from a pen's width and
 * alignment, and the two bounds getters expose them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
  internal static class BorderRendering
  {
    /// <summary>
    /// These values are the indexes into the array GetBorderLines fills, and its loop fills them in
    /// this order.
    /// </summary>
    private const int BORDER_DIRECTION_LEFT = 0;
    private const int BORDER_DIRECTION_TOP = 1;
    private const int BORDER_DIRECTION_RIGHT = 2;
    private const int BORDER_DIRECTION_BOTTOM = 3;

    public static Rectangle GetBorderBounds(Rectangle value, int borderThickness)
    {
      int halfBorderThickness;

      // The floored half goes to the first two sides and the remainder to the last two, so
      // thickness 3 gives 1 and 2, and the odd pixel lands on the second pair; thickness 0 or 1
      // leaves the first pair at 0.
      halfBorderThickness = borderThickness / 2;

      return ShapeHelper.Deflate(value,
                                 halfBorderThickness,
                                 halfBorderThickness,
                                 borderThickness - halfBorderThickness,
                                 borderThickness - halfBorderThickness);
    }

    private static Rectangle[] GetBorderedBounds([NotNull] Pen pen, Rectangle bounds)
    {
      Padding deflateBoundsPadding;
      int innerDeflateAmount;
      int outerDeflateAmount;
      Rectangle outerDeflateBounds;
      Rectangle innerDeflateBounds;
      int borderPenSize;

      // This is the pen width rounded up to a whole pixel, with a minimum of 1: width 1 becomes
      // 1.5, giving 1 + 0 = 1; width 2.2 gives 1.1, which becomes 2 + 1 = 3.
      var borderSize = (int)(Math.Ceiling(Math.Max(pen.Width, 1.5) / 2.0) + Math.Floor(Math.Max(pen.Width, 1.5) / 2.0));

      switch (pen.Alignment)
      {
        case PenAlignment.Center:
          deflateBoundsPadding = new Padding(borderSize);

          // A borderSize of 3 gives inner 0 and outer 2; a borderSize of 1 gives inner -1 and
          // outer 1.
          innerDeflateAmount = ((int)Math.Floor((double)(borderSize / 2f))) - 1;
          outerDeflateAmount = (int)Math.Ceiling((double)(borderSize / 2f));

          break;
        case PenAlignment.Inset:
          // Widths below 1.5 count as one pixel and others round up, so 2.2 gives 3; Padding takes
          // left, top, right, bottom, so the left and top use this size and the right and bottom
          // use borderSize.
          borderPenSize = pen.Width < 1.5 ? 1 : (int)Math.Ceiling(pen.Width);

          deflateBoundsPadding = new Padding(borderPenSize, borderPenSize, borderSize, borderSize);

          innerDeflateAmount = -1;
          // The outer amount is 1 only when the width rounds to 1 or less, otherwise 0.
          outerDeflateAmount = Math.Round(Math.Max(pen.Width, 1.0f), 0) > 1 ? 0 : 1;

          break;
        case PenAlignment.Outset:
        case PenAlignment.Right:
        case PenAlignment.Left:

          deflateBoundsPadding = new Padding(borderSize);

          innerDeflateAmount = ((int)Math.Floor((double)(borderSize / 2f))) - 1;
          // Width 1 gives ceil(1) / 2 = 0.5, which becomes 1; width 3 gives 1.5, which becomes 2.
          outerDeflateAmount = (int)Math.Ceiling(Math.Ceiling(Math.Max(pen.Width, 0.5f)) / 2.0);

          break;
        default:
          // Any other alignment value ends here with an exception.
          throw new InvalidOperationException();
      }

      // The inner amount is negated, so the inset case's -1 becomes 1.
      outerDeflateBounds = ShapeHelper.Inflate(bounds,
                                               -innerDeflateAmount,
                                               -innerDeflateAmount,
                                               outerDeflateAmount,
                                               outerDeflateAmount);
      // The inner rectangle is the outer one trimmed by the padding plus one more pixel per side;
      // a center-aligned borderSize of 3 trims 4 per side.
      innerDeflateBounds = ShapeHelper.Deflate(outerDeflateBounds,
                                               deflateBoundsPadding + new Padding(1));

      return new[] { outerDeflateBounds, innerDeflateBounds };

    }
    public static Rectangle GetBorderedInnerBounds([NotNull] Graphics graphics, [NotNull] Pen pen, Rectangle bounds)
    {
      // Index 1 of the pair is the inner rectangle; each call recomputes both rectangles.
      return GetBorderedBounds(pen, bounds)[1];
    }
    public static Rectangle GetBorderedOuterBounds([NotNull] Graphics graphics, [NotNull] Pen pen, Rectangle bounds)
    {
      return GetBorderedBounds(pen, bounds)[0];
    }

    /// <summary>
    /// Builds one line per side along that side's stroke; halfThickness holds the full side
    /// thickness from the padding.
    /// </summary>
    private static Line[] GetBorderLines(Rectangle value, Padding borderThickness)
    {
      var lines = new Line[4];

      for (var i = 0; i <= BORDER_DIRECTION_BOTTOM; i++)
      {
        int x1Bounds, y1Bounds, x2Bounds, y2Bounds, halfThickness;
        switch (i)
        {
          case BORDER_DIRECTION_LEFT: // Left Direction
            halfThickness = borderThickness.Left;
            // The left line sits floor(t / 2) in from X, so t = 3 gives X + 1.
            x1Bounds = x2Bounds = value.X + halfThickness / 2;
            y1Bounds = value.Y;
            y2Bounds = value.Bottom;
            break;
          case BORDER_DIRECTION_TOP: // Top Direction
            halfThickness = borderThickness.Top;
            x1Bounds = value.X;
            x2Bounds = value.Right;
            y1Bounds = y2Bounds = value.Y + halfThickness / 2;
            break;
          case BORDER_DIRECTION_RIGHT: // Right Direction
            halfThickness = borderThickness.Right;
            // The right line moves in by the rounded-up half, so t = 3 gives Right - 2, matching
            // the split in GetBorderBounds.
            x1Bounds = x2Bounds = value.Right - (halfThickness - (halfThickness / 2));
            y1Bounds = value.Y;
            y2Bounds = value.Bottom;
            break;
          case BORDER_DIRECTION_BOTTOM: // Bottom Direction
            halfThickness = borderThickness.Bottom;
            x1Bounds = value.X;
            x2Bounds = value.Right;
            y1Bounds = y2Bounds = value.Bottom - (halfThickness - (halfThickness / 2));
            break;
          default:
            throw new InvalidOperationException();
        }

        lines[i] = new Line(x1Bounds, y1Bounds, x2Bounds, y2Bounds);
      }

      return lines;
    }

    /// <summary>
    /// Color and thickness both come from the owner; the explicit cast throws InvalidCastException
    /// if the owner does not implement IMetroRendered.
    /// </summary>
    public static void Render([NotNull] IMetroComponent owner, [NotNull] Graphics graphics, Rectangle clientRectangle)
    {
      if (owner == null) throw new ArgumentNullException("owner");
      if (graphics == null) throw new ArgumentNullException("graphics");
      Render(graphics, owner.Style.Theme, ((IMetroRendered)owner).CurrentBorderColor, ((IMetroRendered)owner).CurrentBorderThickness, clientRectangle);
    }

    /// <summary>
    /// Same as the overload above, except the caller's thickness replaces the owner's.
    /// </summary>
    public static void Render([NotNull] Graphics graphics, [NotNull] IMetroComponent owner, Rectangle clientRectangle, Padding borderThickness)
    {
      if (owner == null) throw new ArgumentNullException("owner");
      if (graphics == null) throw new ArgumentNullException("graphics");
      Render(graphics, owner.Style.Theme, ((IMetroRendered)owner).CurrentBorderColor, borderThickness, clientRectangle);
    }

    public static void Render([NotNull] Graphics graphics, [NotNull] MetroTheme theme, BorderColors borderColors, Padding borderThickness, Rectangle clientRectangle)
    {
      Pen valuePen;
      Rectangle[] bounds;
      Line[] lines;

      if (theme == null) throw new ArgumentNullException("theme");
      if (graphics == null) throw new ArgumentNullException("graphics");

      // The single-rectangle path needs all four thicknesses equal and all four colors equal under
      // MetroComparerProvider.
      if (borderThickness.Left == borderThickness.Top &&
          borderThickness.Left == borderThickness.Right &&
          borderThickness.Left == borderThickness.Bottom &&
          MetroComparerProvider<Color>.Default.Equals(borderColors.Left, borderColors.Top) &&
          MetroComparerProvider<Color>.Default.Equals(borderColors.Left, borderColors.Right) &&
          MetroComparerProvider<Color>.Default.Equals(borderColors.Left, borderColors.Bottom))
      {
        // If the theme yields no pen, the uniform path draws nothing at all.
        if (theme.TryGetCachedVisiblePen(borderColors.Left,
                                    borderThickness.Left,
                                    out valuePen))
        {
          bounds = new[] { GetBorderBounds(clientRectangle, borderThickness.Left) };

          ShapeRendering.RenderRectangle(graphics, valuePen, bounds[0]);
        }
      }
      else
      {
        // Each side is drawn only when the theme yields a pen for its color and thickness; top and
        // bottom are drawn last and span the full width, so they paint over the corners they share
        // with left and right.
        lines = GetBorderLines(clientRectangle, borderThickness);

        if (theme.TryGetCachedVisiblePen(borderColors.Left,
                                    borderThickness.Left,
                                    out valuePen))
        {
          ShapeRendering.RenderLine(graphics, valuePen, lines[0]);
        }

        if (theme.TryGetCachedVisiblePen(borderColors.Right,
                                    borderThickness.Right,
                                    out valuePen))
        {
          ShapeRendering.RenderLine(graphics, valuePen, lines[2]);
        }

        if (theme.TryGetCachedVisiblePen(borderColors.Top,
                                    borderThickness.Top,
                                    out valuePen))
        {
          ShapeRendering.RenderLine(graphics, valuePen, lines[1]);
        }

        if (theme.TryGetCachedVisiblePen(borderColors.Bottom,
                                    borderThickness.Bottom,
                                    out valuePen))
        {
          ShapeRendering.RenderLine(graphics, valuePen, lines[3]);
        }
      }

    }
  }
}
