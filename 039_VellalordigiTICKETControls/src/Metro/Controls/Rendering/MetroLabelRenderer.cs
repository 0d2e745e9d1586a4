/*
 * Renders labels through MetroTextRendererBase using one shared instance exposed by Default. The
 * preferred size is the measured text, grown by the padding and the current border thickness. Text
 * format flags come from the label's TextAlign and its UseMnemonic setting. The text is drawn
 * before the base content.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroLabelRenderer : MetroTextRendererBase<IMetroLabel>
    {
        public static IMetroRenderer Default
        {
            get
            {
                return _Default;
            }
        }

        private static IMetroRenderer _Default = new MetroLabelRenderer();

        protected override string MeasureEmptyTextValue
        {
            get
            {
                return "MeasureText";
            }
        }

        protected override Size GetPreferredSize(IMetroLabel owner, Size proposedSize)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            // The measured text size is enlarged by the sum of Padding and CurrentBorderThickness,
            // so both leave room around the text in the reported size.
            return MeasureText(owner, proposedSize).Inflate(owner.Padding + owner.CurrentBorderThickness);
        }

        protected override TextFormatFlags GetTextFormatFlags([NotNull] IMetroLabel owner)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            TextFormatFlags rtn = TextFormatFlagsConverter.Convert(owner.TextAlign, true);
            // hide prefix
            if (!owner.UseMnemonic)
            {
                // When mnemonics are off, HidePrefix is added so the text is drawn without a
                // mnemonic underline.
                rtn |= TextFormatFlags.HidePrefix;
            }
            return rtn;
        }

        protected override void RenderContent(Graphics graphics, IMetroLabel owner, Rectangle bounds)
        {
            // The text is drawn before base.RenderContent, so anything the base draws lands on top
            // of it.
            RenderForegroundText(graphics, owner, bounds);
            base.RenderContent(graphics, owner, bounds);
        }
    }
}
