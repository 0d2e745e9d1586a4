/*
 * Shared base for renderers of controls that have a drop-down arrow. The arrow glyph button is
 * looked up on the owner, and its width reserves room beside the measured text when sizing.
 * Drawing puts the foreground text down before the inherited content.
 */
using System;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal abstract class MetroDropDownRendererBase<T> : MetroTextRendererBase<T> where T : class, IMetroWatermark, IMetroDropDown, IMetroComponent
    {
        [NotNull]
        public virtual IMetroComponent GetDropDownButton([NotNull] T owner)
        {
            // The owner must carry a down-arrow glyph button; sizing fails with this exception
            // otherwise.
            if (!RenderingHelper.TryGetGlyphButton(owner, GlyphType.DownArrow, out var button))
            {
                throw new InvalidOperationException("Unable to locate drop down button");
            }
            return button;
        }

        [NotNull]
        protected override Size GetPreferredSize([NotNull] T owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            IMetroComponent dropDownButton = GetDropDownButton(owner);
            // Example: a button that prefers a width of 16 with left and right margins of 2 each
            // reserves 16 + 4 = 20 pixels beside the text.
            int buttonPreferredWidth = dropDownButton.GetPreferredSize(Size.Empty).Width + dropDownButton.Margin.Horizontal;
            return ShapeHelper.Inflate(ShapeHelper.Inflate(MeasureText(owner, proposedSize), buttonPreferredWidth, 0), owner.Padding + owner.CurrentBorderThickness);
        }

        protected override void RenderContent([NotNull] Graphics graphics, [NotNull] T owner, Rectangle bounds)
        {
            // The text goes first, so anything the base renders onto the same Graphics is drawn
            // over it.
            RenderForegroundText(graphics, owner, bounds);
            base.RenderContent(graphics, owner, bounds);
        }
    }
}
