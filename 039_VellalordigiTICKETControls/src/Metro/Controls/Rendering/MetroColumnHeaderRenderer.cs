/*
 * Measures and draws a list view column header, keeping a strip at the right for a sort arrow
 * whenever the header's sort order is not None. Sizing and drawing use the same arrow width, taken
 * from the current font, and the same two margins, so the measured width matches the space used
 * when painting. When sizing, the text is measured in the space left once the arrow strip is
 * removed. The result is then widened by that strip and by the padding and border. When painting,
 * the arrow is drawn first and the text is then placed to its left.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Controls.Metro.Themes.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroColumnHeaderRenderer : MetroTextRendererBase<IMetroListViewColumnHeader>
    {
        #region Static

        private static IMetroRenderer _Default = new MetroColumnHeaderRenderer();

        public static IMetroRenderer Default
        {
            get
            {
                return _Default;
            }
        }


        /// <summary>
        /// The cast drops the fraction: a 9-point font gives 13.5, so the arrow is 13 pixels wide.
        /// </summary>
        private static int GetSortArrowWidth(IMetroListViewColumnHeader owner)
        {
            return (int)(owner.CurrentFont.Size * 1.5);
        }

        private static void RenderSortIndicator(IMetroListViewColumnHeader owner, Graphics graphics, Rectangle arrowBounds, SortOrder sortOrder)
        {
          var arrowPen = new PenDescriptor()
          {
            Color = owner.CurrentForeColor,
            Width = 1f
          };

          // Ascending sort draws a downward arrow; any other order that reaches here draws an
          // upward one.
          ShapeRendering.RenderArrow(graphics, owner.Style.Theme, arrowPen, sortOrder == SortOrder.Ascending ? ArrowDirection.Down : ArrowDirection.Up, arrowBounds);
        }

        #endregion

        #region Constants

        private const int SORT_INDICATOR_LEFT_MARGIN = 2;
        private const int SORT_INDICATOR_RIGHT_MARGIN = 5;

        #endregion

        #region Methods

        protected override string MeasureEmptyTextValue
        {
            get
            {
                return "Text";
            }
        }

        protected override Size GetPreferredSize(IMetroListViewColumnHeader owner, Size proposedSize)
        {
            if(owner == null) throw new ArgumentNullException("owner");

            Size contentProposedSize;
            int arrowSpace;

            if(owner.SortOrder != SortOrder.None)
            {
                int arrowSize = GetSortArrowWidth(owner);

                // With a 10-point font the arrow is 15 wide, so the strip is 2 + 15 + 5 = 22
                // pixels.
                arrowSpace = SORT_INDICATOR_LEFT_MARGIN + arrowSize + SORT_INDICATOR_RIGHT_MARGIN;

                // The text is measured against a width that is 22 pixels smaller, keeping it from
                // claiming the arrow's space.
                contentProposedSize = ProposedSizeHelper.Reduce(proposedSize, arrowSpace, 0);
            }
            else
            {
                arrowSpace = 0;

                contentProposedSize = proposedSize;
            }

            var result = owner.Padding + owner.CurrentBorderThickness;

            var contentMeasurements = MeasureText(owner, contentProposedSize);
            // The inner call adds the arrow strip to the width only. The outer call then adds the
            // combined padding and border thickness around everything.
            return ShapeHelper.Inflate(ShapeHelper.Inflate(contentMeasurements, arrowSpace, 0), result);
        }

        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroListViewColumnHeader owner)
        {
            if(owner == null) throw new ArgumentNullException("owner");

            return TextFormatFlagsConverter.Convert(owner.TextAlign, false);
        }

        protected override void RenderContent(Graphics graphics, IMetroListViewColumnHeader owner, Rectangle bounds)
        {
            if(owner == null) throw new ArgumentNullException("owner");

            Rectangle contentBounds;

            if(owner.SortOrder != SortOrder.None)
            {
                int arrowSize = GetSortArrowWidth(owner);

                // After this call, the arrow and the text are both laid out against the new right
                // edge.
                ShapeHelper.DeflateRight(ref bounds, SORT_INDICATOR_RIGHT_MARGIN);

                // With the arrow 15 wide, the arrow starts 20 pixels left of the new right edge
                // and ends 5 pixels before it.
                var arrowBounds = new Rectangle(bounds.Right - (arrowSize + SORT_INDICATOR_RIGHT_MARGIN), bounds.Top, arrowSize, bounds.Height);

                RenderSortIndicator(owner, graphics, arrowBounds, owner.SortOrder);

                // The text ends 22 pixels left of that edge, which leaves a 2-pixel gap before the
                // arrow.
                contentBounds = Rectangle.FromLTRB(bounds.X, bounds.Y, bounds.Right - (SORT_INDICATOR_LEFT_MARGIN + arrowSize + SORT_INDICATOR_RIGHT_MARGIN), bounds.Bottom);
            }
            else
            {
                contentBounds = bounds;
            }

            RenderForegroundText(graphics, owner, contentBounds);

            // The base receives the bounds trimmed only by the right margin, not the text-only
            // area.
            base.RenderContent(graphics, owner, bounds);
        }

        #endregion

    }
}
