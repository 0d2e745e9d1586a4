/*
 * Renders list view sub items as single-line text centred vertically. The first column is sized
 * through a helper shared with check-indicator and image list items. Every other column is sized
 * from its measured text plus padding and border.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroListViewSubItemRenderer : MetroTextRendererBase<IMetroListViewSubItem>
    {
        private static IMetroRenderer _Default = new MetroListViewSubItemRenderer();

        [NotNull]
        public static IMetroRenderer Default => _Default;

        protected override string MeasureEmptyTextValue => "Text";

        [NotNull]
        protected override Size GetPreferredSize([NotNull] IMetroListViewSubItem owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            // The first column's size comes from the helper, which receives the sample text, this
            // renderer's format flags and the proposed size; later columns add padding and border
            // thickness to the measured text.
            return (owner.ColumnIndex == 0) ? CheckIndicatorWithImageListItemHelper.GetPreferredSize(owner, MeasureEmptyTextValue, GetTextFormatFlags(owner), proposedSize) : ShapeHelper.Inflate(MeasureText(owner, proposedSize), owner.Padding + owner.CurrentBorderThickness);
        }

        [NotNull]
        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroListViewSubItem owner)
        {
            // No horizontal flag is set, so text aligns left; SingleLine keeps long text on one
            // line.
            return TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine;
        }

        protected override void RenderContent([NotNull] Graphics graphics, [NotNull] IMetroListViewSubItem owner, Rectangle bounds)
        {
            // Unlike the drop-down and tool tip renderers, the base content is drawn first and the
            // text goes on top of it.
            base.RenderContent(graphics, owner, bounds);
            RenderForegroundText(graphics, owner, bounds);
        }
    }
}
