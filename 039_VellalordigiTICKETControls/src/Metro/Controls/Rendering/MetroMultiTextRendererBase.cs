/*
 * Adds text measuring and drawing to the multi-part renderer base, for owners that have both text
 * and a non-client area. Subclasses supply the text format flags and the string to measure when
 * the text is empty. Measuring and drawing both pass the flags from GetTextFormatFlags, so the
 * measured size and the painted text use the same wrapping and alignment.
 */
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    // ReSharper disable InconsistentNaming
    internal abstract class MetroMultiTextRendererBase<T> : MetroMultiRendererBase<T>
        // ReSharper restore InconsistentNaming
        where T : class, IMetroText, IMetroNcComponent
    {
        #region Properties

        protected abstract string MeasureEmptyTextValue { get; }

        #endregion

        #region Methods

        protected abstract TextFormatFlags GetTextFormatFlags(T owner);

        /// <summary>
        /// Measures with the owner's current font.
        /// </summary>
        protected virtual Size MeasureText(T owner, Size proposedSize)
        {
            return MeasureText(owner, owner.CurrentFont, proposedSize);
        }

        /// <summary>
        /// Null or empty text is replaced by MeasureEmptyTextValue before measuring, and a null
        /// from that property is replaced by an empty string.
        /// </summary>
        protected virtual Size MeasureText(T owner, Font font, Size proposedSize)
        {
            string text = string.IsNullOrEmpty(owner.Text) ? MeasureEmptyTextValue ?? string.Empty : owner.Text;

            return TextRendering.MeasureText(font,
                                             text,
                                             GetTextFormatFlags(owner),
                                             proposedSize);
        }

        /// <summary>
        /// Measures the given text as it is, without the empty-text substitution, using the owner's
        /// current font.
        /// </summary>
        protected virtual Size MeasureText(T owner, string text, Size proposedSize)
        {
            return TextRendering.MeasureText(owner.CurrentFont,
                                             text,
                                             GetTextFormatFlags(owner),
                                             proposedSize);
        }

        protected void RenderForegroundText(T owner, Graphics graphics, Rectangle textBounds)
        {
            TextRendering.RenderForeground(graphics,
                                           owner,
                                           textBounds,
                                           GetTextFormatFlags(owner));
        }

        #endregion
    }
}
