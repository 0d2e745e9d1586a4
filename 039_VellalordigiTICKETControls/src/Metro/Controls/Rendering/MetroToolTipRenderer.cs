/*
 * Renders tool tip text centred in both directions. The tip is sized as the measured text grown by
 * padding plus border thickness, and the text is drawn before the inherited content.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroToolTipRenderer : MetroTextRendererBase<IMetroToolTip>
    {
        /// <summary>
        /// One shared instance, exposed through Default, serves every tool tip.
        /// </summary>
        private static IMetroRenderer _Default = new MetroToolTipRenderer();

        [NotNull]
        public static IMetroRenderer Default => _Default;

        protected override string MeasureEmptyTextValue => "MeasureText";

        [NotNull]
        protected override Size GetPreferredSize([NotNull] IMetroToolTip owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            return ShapeHelper.Inflate(MeasureText(owner, proposedSize), owner.Padding + owner.CurrentBorderThickness);
        }

        [NotNull]
        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroToolTip owner)
        {
            // SingleLine is absent here, unlike for list view sub items, so line breaks inside the
            // text are kept.
            return TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
        }

        protected override void RenderContent([NotNull] Graphics graphics, [NotNull] IMetroToolTip owner, Rectangle bounds)
        {
            // The text is drawn first, so content from the base renderer lands over it on the same
            // Graphics.
            RenderForegroundText(graphics, owner, bounds);
            base.RenderContent(graphics, owner, bounds);
        }
    }
}
