/*
 * Draws a tile control and works out its preferred size. The preferred size comes from the minimum
 * size that fits the tile's child controls, grown by padding and border, and the size argument
 * passed in is ignored. When painting, the tile image goes over the whole bounds first. Then the
 * tile count, if present, goes at the right end of the text strip, followed by the foreground text
 * and finally the base class's content rendering.
 */
using System.Windows.Forms;
using System.Drawing;
using ws = System.Windows.Forms;
using System;
using System.Drawing.Drawing2D;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Drawing.Text;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroTileRenderer : MetroTextRendererBase<IMetroTile>
    {
        /// <summary>
        /// Overrides the base value with a fixed non-empty string.
        /// </summary>
        protected override string MeasureEmptyTextValue
        {
            get
            {
                return "MeasureText";
            }
        }

        /// <summary>
        /// A single shared instance, created once and exposed through Default.
        /// </summary>
        private static IMetroRenderer _Default = new MetroTileRenderer();
        public static IMetroRenderer Default { get { return _Default; } }

        protected override Size GetPreferredSize(IMetroTile owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            return GetMinContainerSize(owner.Controls).Inflate(owner.Padding + owner.CurrentBorderThickness);
        }

        protected override ws.TextFormatFlags GetTextFormatFlags([NotNull] IMetroTile owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            // Keeps the tile's alignment and adds side padding and an end ellipsis, so text too
            // wide for its box is cut off with "...".
            return TextFormatFlagsConverter.Convert(owner.TextAlign, false) | ws.TextFormatFlags.LeftAndRightPadding | ws.TextFormatFlags.EndEllipsis;
        }

        private Rectangle GetTextRectangle(IMetroTile owner)
        {
            int contentBackgroundAlignment = GetBounds(owner, MetroBoundsPortion.Background).Deflate(owner.Padding).Y;
            Rectangle contentRectangle = GetBounds(owner, MetroBoundsPortion.Content);
            Rectangle contentRectangleWithPadding = contentRectangle.Inflate(owner.Padding);

            // The text gets the strip that GetBounds leaves above the content: the top edge is the
            // padded background top and the bottom is the padded content top; e.g. a padded
            // background top of 4 and a padded content Y of 20 give a top of 4 and a bottom of 20.
            return Rectangle.FromLTRB(contentRectangle.X, contentBackgroundAlignment, contentRectangle.Right, contentRectangleWithPadding.Y);
        }

        protected override void RenderContent(Graphics graphics, IMetroTile owner, Rectangle bounds)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            Rectangle textRectangle = GetTextRectangle(owner);
            // These quality settings stay on the Graphics for the image and both text draws that
            // follow.
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.CompositingQuality = CompositingQuality.HighQuality;

            if (owner.TileImage != null)
            {
                // The image is placed within the full bounds, not the text strip, and is drawn in
                // the current fore color.
                ImageRendering.Render(graphics, owner.Style.Theme, owner.CurrentForeColor, owner.TileImage, owner.TileImageAlign, bounds);
            }

            if (owner.DisplayTileCount)
            {
                int tileCount = owner.TileCount;

                // A count of zero or less draws nothing.
                if (tileCount > 0)
                {
                    Font font = owner.CurrentFont;
                    Size count = MeasureText(owner, tileCount.ToString(), Size.Empty);
                    // This hint stays set when RenderForegroundText runs below, but only when a
                    // count was drawn.
                    graphics.TextRenderingHint = TextRenderingHint.AntiAlias;
                    // Right-aligns a box exactly as wide as the measured count. For example, a
                    // strip right edge of 200 and a count width of 24 give a box from 176 to 200.
                    Rectangle textBounds = Rectangle.FromLTRB(textRectangle.Right - count.Width, textRectangle.Top, textRectangle.Right, textRectangle.Bottom);

                    TextRendering.Render(graphics, tileCount.ToString(), font, owner.CurrentForeColor, GetTextFormatFlags(owner), textBounds);
                }
            }

            // The text uses the whole strip, so it can run underneath the count drawn above.
            RenderForegroundText(graphics, owner, textRectangle);
            base.RenderContent(graphics, owner, bounds);
        }
    }
}
