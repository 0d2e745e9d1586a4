/*
 * Sizes split buttons through MetroTextImageRelationRenderer, with one shared instance exposed by
 * Default. The preferred size is the base text-and-image size widened by the drop-down glyph
 * button's preferred width plus its horizontal margin. That button is found by looking up the
 * owner's down-arrow glyph button, and sizing throws if it is absent. Text flags follow TextAlign.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroSplitButtonRenderer : MetroTextImageRelationRenderer<IMetroSplitButton>
    {
        public static IMetroRenderer Default
        {
            get
            {
                return _Default;
            }
        }
        private static IMetroRenderer _Default = new MetroSplitButtonRenderer();

        protected override string MeasureEmptyTextValue
        {
            get
            {
                return "MeasureText";
            }
        }

        protected override Size GetPreferredSize(IMetroSplitButton owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            IMetroComponent dropDownButton = GetDropDownButton(owner);
            // Example: a drop-down button that prefers 16 pixels wide, with margins of 2 on each
            // side, adds 20 to the width. The 0 passed for height leaves the base height as
            // computed.
            int dropDownButtonWidth = dropDownButton.GetPreferredSize(Size.Empty).Width + dropDownButton.Margin.Horizontal;
            return base.GetPreferredSize(owner, proposedSize).Inflate(dropDownButtonWidth, 0);
        }

        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroSplitButton owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            return TextFormatFlagsConverter.Convert(owner.TextAlign, true);
        }

        private static IMetroComponent GetDropDownButton(IMetroSplitButton owner)
        {
            IMetroComponent rtn;
            // A failed lookup throws InvalidOperationException instead of returning null.
            // GetPreferredSize therefore requires the owner to host a DownArrow glyph button.
            if(!RenderingHelper.TryGetGlyphButton(owner, GlyphType.DownArrow, out rtn))
            {
                throw new InvalidOperationException("Unable to locate drop down button");
            }
            return rtn;
        }
    }
}
