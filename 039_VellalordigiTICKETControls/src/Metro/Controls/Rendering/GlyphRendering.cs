/*
 * Draws small vector glyphs into a caller-given rectangle with the theme's cached pens and
 * brushes: close, maximize, minimize and restore marks, four arrows, a calendar and a clock.
 * Render is the single entry point. It makes the rectangle's width and height odd and then
 * dispatches on the glyph type to one private drawing method. The close, maximize, minimize and
 * restore marks first pull their bounds in by half the 2-px stroke. Arrows build a closed
 * triangular path that is outlined and filled, while the calendar and clock derive grid lines or
 * hands from the bounds' center. No state is kept between calls.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Themes;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    // ReSharper disable InconsistentNaming
    internal static class GlyphRendering
        // ReSharper restore InconsistentNaming
    {
        #region Constants

        /// <summary>
        /// One-pixel arrow outline width. It is also cast to int and subtracted from Right and
        /// Bottom, which lie one pixel past the last pixel inside a Rectangle, so that arrow points
        /// land on the last pixel within the bounds.
        /// </summary>
        private const float ARROW_PEN_THICKNESS = 1F;
        /// <summary>
        /// Stroke width for the close, maximize, minimize and restore marks. Half of it, rounded
        /// up, is how far those marks pull their bounds in, and the calendar also uses it to size
        /// its grid.
        /// </summary>
        private const float FORM_BUTTON_PEN_THICKNESS = 2F;

        #endregion

        #region Static methods

        /// <summary>
        /// glyphBounds is a value copy of the caller's struct, so the size changes below never
        /// reach the caller.
        /// </summary>
        public static void Render(Graphics graphics, MetroTheme theme, Color foreColor, Rectangle glyphBounds, GlyphType glyph)
        {
            // An even width or height is made one smaller so that each dimension is odd and has a
            // single middle pixel. For example, 16x16 at (0,0) becomes 15x15, whose middle is 7
            // with seven pixels on either side.
            if (glyphBounds.Width % 2 == 0)
            {
                glyphBounds.Width -= 1;
            }

            if (glyphBounds.Height % 2 == 0)
            {
                glyphBounds.Height -= 1;
            }

            switch (glyph)
            {
                case (GlyphType.None):
                    // nothing to do here...
                    break;
                case (GlyphType.Close):
                    RenderClose(graphics, theme, foreColor, glyphBounds);
                    break;
                case (GlyphType.Maximize):
                    RenderMaximize(graphics, theme, foreColor, glyphBounds);
                    break;
                case (GlyphType.Minimize):
                    RenderMinimize(graphics, theme, foreColor, glyphBounds);
                    break;
                case (GlyphType.Restore):
                    RenderRestore(graphics, theme, foreColor, glyphBounds);
                    break;
                case (GlyphType.LeftArrow):
                    RenderArrow(graphics, theme, foreColor, glyphBounds, ArrowDirection.Left);
                    break;
                case (GlyphType.UpArrow):
                    RenderArrow(graphics, theme, foreColor, glyphBounds, ArrowDirection.Up);
                    break;
                case (GlyphType.RightArrow):
                    RenderArrow(graphics, theme, foreColor, glyphBounds, ArrowDirection.Right);
                    break;
                case (GlyphType.DownArrow):
                    RenderArrow(graphics, theme, foreColor, glyphBounds, ArrowDirection.Down);
                    break;
                case (GlyphType.Calendar):
                    RenderCalendar(graphics, theme, foreColor, glyphBounds);
                    break;
                case (GlyphType.Clock):
                    RenderClock(graphics, theme, foreColor, glyphBounds);
                    break;
                // GlyphType.None draws nothing, and any value outside the listed cases throws
                // rather than being ignored.
                default:
                    throw new ArgumentOutOfRangeException("glyph", glyph, null);
            }
        }

        /// <summary>
        /// Builds a closed triangle for the given direction, then outlines and fills the same path.
        /// Each of those two steps runs only when the theme's Try call hands back a pen or brush
        /// for foreColor.
        /// </summary>
        private static void RenderArrow(Graphics graphics, MetroTheme theme, Color foreColor, Rectangle glyphBounds, ArrowDirection direction)
        {
            // height is half the width and halfHeight is a third of that, both by integer
            // division: width 15 gives 7 and then 2. halfHeight shifts the triangle's base off the
            // center line, toward the side opposite the tip.
            var height = glyphBounds.Width/2;
            var halfHeight = height/3;

            var originX = glyphBounds.X + glyphBounds.Width/2;
            var originY = glyphBounds.Y + glyphBounds.Height/2;

            Point[] linePoints;

            switch (direction)
            {
                // For 15x15 bounds at (0,0), the base runs from (0,5) to (14,5) and the tip sits
                // at (7,12). The fourth point repeats the first so that the figure is closed.
                case ArrowDirection.Down:
                    linePoints = new[]
                        {
                            new Point(glyphBounds.X,
                                      originY - halfHeight),
                            new Point((int) (glyphBounds.Right - ARROW_PEN_THICKNESS),
                                      originY - halfHeight),
                            new Point(originX,
                                      (int) (glyphBounds.Bottom - ARROW_PEN_THICKNESS - halfHeight)),
                            new Point(glyphBounds.X,
                                      originY - halfHeight)
                        };
                    break;
                // With the same bounds, the tip is at (7,2) and the base runs from (0,9) to
                // (14,9).
                case ArrowDirection.Up:
                    linePoints = new[]
                        {
                            new Point(originX,
                                      glyphBounds.Y + halfHeight),
                            new Point(glyphBounds.X,
                                      originY + halfHeight),
                            new Point((int) (glyphBounds.Right - ARROW_PEN_THICKNESS),
                                      originY + halfHeight),
                            new Point(originX,
                                      glyphBounds.Y + halfHeight)
                        };
                    break;
                // With the same bounds, a vertical base sits at x=9 from y=0 to y=14, and the tip
                // is at (2,7).
                case ArrowDirection.Left:
                    linePoints = new[]
                        {
                            new Point(originX + halfHeight,
                                      glyphBounds.Y),
                            new Point(originX + halfHeight,
                                      (int) (glyphBounds.Bottom - ARROW_PEN_THICKNESS)),
                            new Point((glyphBounds.X + halfHeight),
                                      originY),
                            new Point(originX + halfHeight,
                                      glyphBounds.Y)
                        };
                    break;
                // With the same bounds, the base sits at x=5 from y=0 to y=14, and the tip is at
                // (12,7).
                case ArrowDirection.Right:
                    linePoints = new[]
                        {
                            new Point(originX - halfHeight,
                                      glyphBounds.Y),
                            new Point(originX - halfHeight,
                                      (int) (glyphBounds.Bottom - ARROW_PEN_THICKNESS)),
                            new Point((int) (glyphBounds.Right - ARROW_PEN_THICKNESS - halfHeight),
                                      originY),
                            new Point(originX - halfHeight,
                                      glyphBounds.Y)
                        };
                    break;
                default:
                    throw new ArgumentOutOfRangeException("direction");
            }

            // AddLines joins the four points into one figure. Because the last point equals the
            // first, the outline drawn below is closed.
            var path = new GraphicsPath();
            path.AddLines(linePoints);

            Pen pen;

            // The outline and the fill are looked up independently for the same color, so either
            // one can be drawn without the other.
            if (theme.TryGetCachedVisiblePen(foreColor, ARROW_PEN_THICKNESS, out pen))
            {
                graphics.DrawPath(pen, path);
            }

            Brush brush;

            if (theme.TryGetCachedVisibleBrush(foreColor, out brush))
            {
                graphics.FillPath(brush, path);
            }
        }

        /// <summary>
        /// Draws a calendar page made of an outer frame, a second line just under its top edge, and
        /// a grid of 3 columns by 2 rows, all 1 px wide.
        /// </summary>
        private static void RenderCalendar(Graphics graphics, MetroTheme theme, Color foreColor, Rectangle glyphBounds)
        {
            int centerX = glyphBounds.X + glyphBounds.Width / 2;
            int centerY = glyphBounds.Y + glyphBounds.Height / 2;
            // For 15x15 at (0,0), the cell width is (15-2)/3 = 4 and the cell height is (15-1-2)/2
            // = 6. The frame therefore spans 13 by 14, and centered on (7,7) it becomes
            // Rectangle(1,0,12,13), whose Right and Bottom are both 13.
            int width = (glyphBounds.Width - (int)FORM_BUTTON_PEN_THICKNESS) / 3;
            int height = (glyphBounds.Height - 1 - (int)FORM_BUTTON_PEN_THICKNESS) / 2;
            int totalWidth = width * 3 + 1;
            int totalHeight = height * 2 + (int)FORM_BUTTON_PEN_THICKNESS;
            var rectangle = new Rectangle(centerX - totalWidth / 2, centerY - totalHeight / 2, totalWidth - 1, totalHeight - 1);
            // stripY lies one pixel below the frame's top, so this line and the top edge form a
            // double-thickness header. In the example it runs from (1,1) to (13,1).
            int stripY = rectangle.Y + 1;
            var strip = new Line(rectangle.X, stripY, rectangle.Right, stripY);

            var indicators = new Line[2];

            // Column dividers sit at X + width and X + 2·width, which is x=5 and x=9 in the
            // example. They run from the header line down to the frame's bottom.
            for (int index = 1; index < 3; index++)
            {
                int x = rectangle.X + index * width;
                indicators[index - 1] = new Line(x, strip.Y1, x, rectangle.Bottom);
            }

            var lines = new Line[1];

            // The loop runs once and places a single row divider one cell height below the header
            // line, at y=7 in the example.
            for (int index = 1; index < 2; index++)
            {
                int y = strip.Y1 + index * height;
                lines[index - 1] = new Line(rectangle.X, y, rectangle.Right, y);
            }

            graphics.RenderRectangle(theme, foreColor, 1F, rectangle);
            graphics.RenderLine(theme, foreColor, 1F, strip);
            graphics.RenderLines(theme, foreColor, 1F, indicators);
            graphics.RenderLines(theme, foreColor, 1F, lines);
        }

        /// <summary>
        /// Draws a clock face as an ellipse filling the whole bounds, with two hands from the
        /// center: one straight up to 0.6 of the radius and one to the right to 0.48 of it.
        /// </summary>
        private static void RenderClock(Graphics graphics, MetroTheme theme, Color foreColor, Rectangle glyphBounds)
        {
            int centerX = glyphBounds.X + glyphBounds.Width / 2;
            int centerY = glyphBounds.Y + glyphBounds.Height / 2;
            // The radius comes from the width only. With width 15 it is 7, so the hands are
            // (int)4.2 = 4 and (int)3.36 = 3 pixels long.
            int radius = glyphBounds.Width / 2;
            var indicators = new[]
            {
                new Line(centerX, centerY - (int) (radius*0.6F), centerX, centerY),
                new Line(centerX, centerY, centerX + (int) (radius*0.48F), centerY)
            };

            // Unlike the other glyphs, the clock fetches a single 1.75-px pen from the theme by
            // descriptor and passes that same pen to both the ellipse and the hands.
            var penDescriptor = new PenDescriptor
            {
                Color = foreColor,
                Width = 1.75F
            };

            var pen = theme.GetCachedPen(penDescriptor);

            graphics.RenderEllipse(pen, glyphBounds);
            graphics.RenderLines(pen, indicators);
        }

        /// <summary>
        /// Draws an X as the two diagonals of the bounds after they have been pulled in.
        /// </summary>
        private static void RenderClose(Graphics graphics, MetroTheme theme, Color foreColor, Rectangle glyphBounds)
        {
            // inflate is half the stroke width, rounded up, which is 1 for the 2-px stroke.
            // Pulling the bounds in by this amount leaves room inside the original bounds for the
            // outer half of each centered stroke.
            var inflate = (int)Math.Ceiling(FORM_BUTTON_PEN_THICKNESS / 2);

            ShapeHelper.Deflate(ref glyphBounds, inflate);

            var lines = new[]
            {
                new Line(glyphBounds.X,
                         glyphBounds.Y,
                         glyphBounds.Right,
                         glyphBounds.Bottom),
                new Line(glyphBounds.X,
                         glyphBounds.Bottom,
                         glyphBounds.Right,
                         glyphBounds.Y),
            };

            // Triangle caps extend each end of a diagonal into a point instead of cutting it off
            // square.
            var penDescriptor = new PenDescriptor
            {
                Color = foreColor,
                Width = FORM_BUTTON_PEN_THICKNESS,
                StartCap = LineCap.Triangle,
                EndCap = LineCap.Triangle
            };

            graphics.RenderLines(theme, penDescriptor, lines);
        }

        /// <summary>
        /// Draws a single 2-px rectangle outline inside the pulled-in bounds.
        /// </summary>
        private static void RenderMaximize(Graphics graphics, MetroTheme theme, Color foreColor, Rectangle glyphBounds)
        {
            var inflate = (int)Math.Ceiling(FORM_BUTTON_PEN_THICKNESS / 2);

            ShapeHelper.Deflate(ref glyphBounds, inflate);

            graphics.RenderRectangle(theme, foreColor, FORM_BUTTON_PEN_THICKNESS, glyphBounds);
        }

        /// <summary>
        /// Draws only a 2-px horizontal line along the bottom edge of the pulled-in bounds.
        /// </summary>
        private static void RenderMinimize(Graphics graphics, MetroTheme theme, Color foreColor, Rectangle glyphBounds)
        {
            var inflate = (int)Math.Ceiling(FORM_BUTTON_PEN_THICKNESS / 2);

            ShapeHelper.Deflate(ref glyphBounds, inflate);

            graphics.RenderLine(theme, foreColor, FORM_BUTTON_PEN_THICKNESS, glyphBounds.X, glyphBounds.Bottom, glyphBounds.Right, glyphBounds.Bottom);
        }

        /// <summary>
        /// Draws two overlapping window shapes: a full frame for the front one and, for the one
        /// behind it, only its top and right edges, so the part covered by the front frame is never
        /// drawn.
        /// </summary>
        private static void RenderRestore(Graphics graphics, MetroTheme theme, Color foreColor, Rectangle glyphBounds)
        {
            var inflate = (int)Math.Ceiling(FORM_BUTTON_PEN_THICKNESS / 2);

            ShapeHelper.Deflate(ref glyphBounds, inflate);

            // Both rectangles are cut from the pulled-in bounds by multiples of inflate, 3 px for
            // one and 2 px for the other, on different sides. This leaves the two shapes offset
            // from each other and overlapping.
            var topLeftRect = glyphBounds.Deflate(0, inflate * 3, inflate * 3, 0);
            var bottomRightRect = glyphBounds.Deflate(inflate * 2, 0, 0, inflate * 2);
            // These three points trace only the back shape's top edge and right edge.
            var path = new[]
                {
                    new Point(bottomRightRect.X, bottomRightRect.Y),
                    new Point(bottomRightRect.Right, bottomRightRect.Y),
                    new Point(bottomRightRect.Right, bottomRightRect.Bottom)
                };

            graphics.RenderRectangle(theme, foreColor, FORM_BUTTON_PEN_THICKNESS, topLeftRect);
            graphics.RenderLines(theme, foreColor, FORM_BUTTON_PEN_THICKNESS, path);
        }

        #endregion
    }
}
