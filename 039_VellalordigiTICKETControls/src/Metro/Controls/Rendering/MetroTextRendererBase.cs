/*
 * Adds text measuring and text drawing to the renderer base. Subclasses supply the format flags
 * and the text that stands in when the owner's text is empty. Measuring and drawing both ask
 * GetTextFormatFlags, so sizes agree with the painted text.
 */
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Validation;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal abstract class MetroTextRendererBase<T> : MetroRendererBase<T>
        where T : class,IMetroText
    {
        protected virtual Size MeasureText(T owner, Size proposedSize)
        {
            return MeasureText(owner, owner.CurrentFont, proposedSize);
        }

        protected virtual Size MeasureText(T owner, Font font, Size proposedSize)
        {
            // Null or empty text is replaced by the subclass value, and a null subclass value
            // becomes an empty string.
            string text = string.IsNullOrEmpty(owner.Text)
                ? MeasureEmptyTextValue ?? string.Empty
                : owner.Text;
            return TextRendering.MeasureText(font, text, GetTextFormatFlags(owner), proposedSize);
        }

        protected virtual Size MeasureText(T owner, string text, Size proposedSize)
        {
            // Measures exactly the given text, without the empty-text substitution of the overload
            // above.
            return TextRendering.MeasureText(owner.CurrentFont, text, GetTextFormatFlags(owner), proposedSize);
        }

        protected void RenderForegroundText(Graphics graphics, T owner, Rectangle textBounds)
        {
            TextRendering.RenderForeground(graphics, owner, textBounds, GetTextFormatFlags(owner));
        }

        protected abstract TextFormatFlags GetTextFormatFlags(T owner);

        /// <summary>
        /// Returning null here is allowed; the measuring code treats it as an empty string.
        /// </summary>
        protected abstract string MeasureEmptyTextValue { get; }
    }
}
