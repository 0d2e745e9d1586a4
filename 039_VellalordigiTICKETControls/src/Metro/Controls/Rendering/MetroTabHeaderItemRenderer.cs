/*
 * Sizes and draws a single tab header: an optional image from the item's ImageList, followed by
 * its text. When both are present, the header's TabControlPadding.X is the gap between them.
 * GetPreferredSize and RenderContent follow the same image, gap and text order. The measured size
 * is inflated by padding and border and is never narrower than the header's MinTabWidth.
 */
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Annotations = Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroTabHeaderItemRenderer : MetroTextRendererBase<IMetroTabHeaderItem>
    {
        #region Поля

        private static IMetroRenderer _Default = new MetroTabHeaderItemRenderer();

        #endregion

        #region Свойства

        public static IMetroRenderer Default
        {
            get { return _Default; }
        }

        #endregion

        #region Константы

        protected override bool IsChildComponent
        {
            get { return true; }
        }

        protected override string MeasureEmptyTextValue
        {
            get { return "MeasureText"; }
        }

        #endregion

        #region Методы

        protected override Size GetPreferredSize(IMetroTabHeaderItem owner, Size proposedSize)
        {
            #region Предусловия

            if (owner is null)
                throw new System.ArgumentNullException("owner");

            #endregion

            // Worked example: 16x16 images with ImageIndex 0, a gap of 4, text measuring 24 and a
            // font 15 high give 44 by 16. Padding and border are then added, and the width is
            // raised to MinTabWidth if it is still smaller.
            var result = new Size();
            var tabs = owner.Header;

            var text = owner.Text;

            Size imageSize;
            if (ImageListHelper.TryGetImageSize(owner.ImageList, out imageSize))
            {
                // Height is reserved from the image list even when ImageIndex is -1; only the
                // width depends on an image being selected.
                result.Height = imageSize.Height;

                if (owner.ImageIndex > -1)
                {
                    result.Width = imageSize.Width;

                    if (!string.IsNullOrEmpty(text))
                        result.Width += owner.Header.TabControlPadding.X;
                }
            }

            // Measurement uses SelectedFont, and that font's height wins when it is taller than
            // the image.
            var font = owner.SelectedFont;

            if (font.Height > result.Height)
                result.Height = font.Height;

            if (!string.IsNullOrEmpty(text))
                result.Width += MeasureText(owner, font, Size.Empty).Width;

            result = result.Inflate(owner.Padding + owner.CurrentBorderThickness);

            // The minimum is applied after inflation, so MinTabWidth includes padding and border.
            if (result.Width < tabs.MinTabWidth)
                result.Width = tabs.MinTabWidth;

            return result;
        }

        protected override TextFormatFlags GetTextFormatFlags([Annotations.NotNull] IMetroTabHeaderItem owner)
        {
            #region Предусловия

            if (owner is null)
                throw new System.ArgumentNullException("owner");

            #endregion

            // NoPadding is added to whatever flags the alignment converts to.
            return owner.TextAlign.Convert(false) | TextFormatFlags.NoPadding;
        }

        protected override void RenderContent(Graphics graphics, IMetroTabHeaderItem owner, Rectangle bounds)
        {
            #region Предусловия

            if (owner is null)
                throw new System.ArgumentNullException("owner");

            #endregion

            // The base content is drawn first, and the image and text are painted over it.
            base.RenderContent(graphics, owner, bounds);

            var text = owner.Text;

            var x = bounds.X;
            Image image;
            Rectangle imageBounds;
            if (ImageListHelper.TryGetImage(owner.ImageList, owner.ImageIndex, out image))
            {
                // The image is centred vertically within the bounds.
                imageBounds = new Rectangle(x, bounds.Y + (bounds.Height - image.Height)/2, image.Width, image.Height);
                ImageRendering.Render(graphics, owner.Style.Theme, owner.CurrentForeColor, image, imageBounds);

                // The text start moves past the image, plus the gap only when there is text to
                // follow.
                x += image.Width;

                if (!string.IsNullOrEmpty(text))
                    if (imageBounds != Rectangle.Empty)
                        x += owner.Header.TabControlPadding.X;
            }

            if (!string.IsNullOrEmpty(text))
            {
                // Text gets the rest of the bounds, from x to the right edge, at full height.
                var textBounds = Rectangle.FromLTRB(x, bounds.Y, bounds.Right, bounds.Bottom);
                RenderForegroundText(graphics, owner, textBounds);
            }
        }

        #endregion
    }
}
