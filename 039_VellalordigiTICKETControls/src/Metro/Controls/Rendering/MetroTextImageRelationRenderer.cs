/*
 * Measures and draws a control that can show text, an image, or both in a chosen arrangement. A
 * single helper reduces the owner's TextImageRelation to one applied case, falling back to text
 * only, image only or nothing when one or both parts are missing. Both GetPreferredSize and
 * RenderTextAndImage switch on that case. Measurement adds image, gap and text along the stacking
 * direction and takes the larger extent across it, then adds padding and border. Drawing centres
 * the combined block in the bounds, places each part inside it, and then calls the base content
 * rendering.
 */
#region

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal abstract class MetroTextImageRelationRenderer<T> : MetroTextRendererBase<T>
        where T : class, IMetroTextImageRelation
    {
        #region Constants

        /// <summary>
        /// Pixel gap between image and text in the stacked and side-by-side cases; measurement and
        /// layout both use it, so the measured size matches the drawn layout.
        /// </summary>
        private const int TEXT_IMAGE_MARGIN = 2;

        #endregion

        #region AppliedTextImageRelation enum

        /// <summary>
        /// The non-negative members carry the same numbers as the TextImageRelation values cast
        /// into them (Overlay 0, ImageAboveText 1, TextAboveImage 2, ImageBeforeText 4,
        /// TextBeforeImage 8); the negative members are only produced when text or image is
        /// missing, so they cannot clash with a cast value.
        /// </summary>
        internal enum AppliedTextImageRelation
        {
            None = -3,
            TextOnly = -2,
            ImageOnly = -1,
            Overlay = 0,
            ImageAboveText = 1,
            TextAboveImage = 2,
            ImageBeforeText = 4,
            TextBeforeImage = 8
        }

        #endregion

        #region Methods

        protected override Size GetPreferredSize(T owner, Size proposedSize)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }

            Size result;

            var image = owner.CurrentImage;
            var textImageRelation = owner.TextImageRelation;
            var text = owner.Text;

            // Only an empty string is replaced, not null; the replacement makes the relation
            // resolve to TextOnly instead of None, so an empty control without an image is still
            // measured as text, while null text with no image measures as Size.Empty plus padding
            // and border.
            if ((image == null) && (text == string.Empty)) { text = MeasureEmptyTextValue; }

            var imageSize = image != null ? image.Size : Size.Empty;

            switch (GetAppliedTextImageRelation(textImageRelation, !string.IsNullOrEmpty(text), image != null))
            {
                case AppliedTextImageRelation.None:
                    result = Size.Empty;
                    break;
                case AppliedTextImageRelation.TextOnly:
                    Size textSize = MeasureText(owner, proposedSize);
                    result = textSize;
                    break;
                case AppliedTextImageRelation.ImageOnly:
                    result = imageSize;
                    break;
                case AppliedTextImageRelation.Overlay:
                    textSize = MeasureText(owner, proposedSize);
                    result = ShapeHelper.Union(textSize, imageSize);
                    break;
                case AppliedTextImageRelation.ImageAboveText:
                case AppliedTextImageRelation.TextAboveImage:
                    // Text is measured in the proposed size less the image height and gap, because
                    // those pixels are taken up by the image.
                    Size actualTextProposedSize = ProposedSizeHelper.Reduce(proposedSize, 0, imageSize.Height + TEXT_IMAGE_MARGIN);
                    textSize = MeasureText(owner, actualTextProposedSize);
                    // Example: image 16x16 and text 40x14 give width max(40, 16) = 40 and height
                    // 16 + 2 + 14 = 32.
                    result = new Size(Math.Max(textSize.Width, imageSize.Width), imageSize.Height + TEXT_IMAGE_MARGIN + textSize.Height);
                    break;
                case AppliedTextImageRelation.ImageBeforeText:
                case AppliedTextImageRelation.TextBeforeImage:
                    actualTextProposedSize = ProposedSizeHelper.Reduce(proposedSize, imageSize.Width + TEXT_IMAGE_MARGIN, 0);
                    textSize = MeasureText(owner, actualTextProposedSize);
                    // Example: image 16x16 and text 40x14 give width 16 + 2 + 40 = 58 and height
                    // max(14, 16) = 16.
                    result = new Size(imageSize.Width + TEXT_IMAGE_MARGIN + textSize.Width, Math.Max(textSize.Height, imageSize.Height));
                    break;
                default:
                    // A TextImageRelation value that is not one of the listed members reaches this
                    // branch when both text and image are present.
                    throw new ArgumentOutOfRangeException();
            }

            // Padding and border thickness are added once, after whichever case produced the
            // content size.
            return ShapeHelper.Inflate(result, owner.Padding + owner.CurrentBorderThickness);
        }

        protected override void RenderContent([NotNull] Graphics graphics, T owner, Rectangle bounds)
        {
            // Text and image are drawn before the base rendering, so the base output lies above
            // them.
            RenderTextAndImage(owner, bounds, graphics);
            base.RenderContent(graphics, owner, bounds);
        }

        protected virtual void RenderTextAndImage([NotNull] T owner, Rectangle bounds, [NotNull] Graphics graphics)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            if (graphics == null) { throw new ArgumentNullException("graphics"); }

            Rectangle textBounds, imageBounds;

            var text = owner.Text;
            var image = owner.CurrentImage;
            // An image with a zero width or height is laid out as Size.Empty but still counts as
            // present when choosing the relation.
            var imageSize = image != null && image.Size.Width > 0 && image.Size.Height > 0 ? image.Size : Size.Empty;
            // Unlike measurement, empty text is not replaced here, so empty text with no image
            // gives None and nothing is drawn.
            switch (GetAppliedTextImageRelation(owner.TextImageRelation, !string.IsNullOrEmpty(text), image != null))
            {
                case AppliedTextImageRelation.None:
                    imageBounds = textBounds = Rectangle.Empty;
                    break;
                case AppliedTextImageRelation.TextOnly:
                    Size textSize = MeasureText(owner, bounds.Size);
                    // Centring subtracts the content size from the bounds and halves the rest; for
                    // example, bounds at X 0 with width 100 and text width 40 put the text at X
                    // 30.
                    textBounds = new Rectangle(bounds.X + (bounds.Width - textSize.Width) / 2, bounds.Y + (bounds.Height - textSize.Height) / 2, textSize.Width, textSize.Height);
                    imageBounds = Rectangle.Empty;
                    break;
                case AppliedTextImageRelation.ImageOnly:
                    textBounds = Rectangle.Empty;
                    imageBounds = new Rectangle(bounds.X + (bounds.Width - imageSize.Width) / 2, bounds.Y + (bounds.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
                    break;
                case AppliedTextImageRelation.Overlay:
                    textSize = MeasureText(owner, bounds.Size);
                    imageBounds = new Rectangle(bounds.X + (bounds.Width - imageSize.Width) / 2, bounds.Y + (bounds.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
                    textBounds = new Rectangle(bounds.X + (bounds.Width - textSize.Width) / 2, bounds.Y + (bounds.Height - textSize.Height) / 2, textSize.Width, textSize.Height);
                    break;
                case AppliedTextImageRelation.ImageAboveText:
                    textSize = MeasureText(owner, bounds.Size.Deflate(0, imageSize.Height + TEXT_IMAGE_MARGIN));
                    // The whole block of image, gap and text is centred vertically; for example,
                    // bounds at Y 0 with height 60, a 16-pixel image and 14-pixel text give a
                    // 32-pixel block whose top is at 14, so the image spans 14 to 30 and the text
                    // starts at 32.
                    imageBounds = new Rectangle(bounds.X + (bounds.Width - imageSize.Width) / 2, bounds.Y + (bounds.Height - (imageSize.Height + TEXT_IMAGE_MARGIN + textSize.Height)) / 2, imageSize.Width, imageSize.Height);
                    textBounds = new Rectangle(bounds.X + (bounds.Width - textSize.Width) / 2, imageBounds.Bottom + TEXT_IMAGE_MARGIN, textSize.Width, textSize.Height);
                    break;
                case AppliedTextImageRelation.TextAboveImage:
                    textSize = MeasureText(owner, bounds.Size.Deflate(0, imageSize.Height + TEXT_IMAGE_MARGIN));
                    // Mirror of ImageAboveText: the text takes the top of the centred block and
                    // the image starts two pixels below the text's bottom.
                    textBounds = new Rectangle(bounds.X + (bounds.Width - textSize.Width) / 2, bounds.Y + (bounds.Height - (textSize.Height + TEXT_IMAGE_MARGIN + imageSize.Height)) / 2, textSize.Width, textSize.Height);
                    imageBounds = new Rectangle(bounds.X + (bounds.Width - imageSize.Width) / 2, textBounds.Bottom + TEXT_IMAGE_MARGIN, imageSize.Width, imageSize.Height);
                    break;
                case AppliedTextImageRelation.ImageBeforeText:
                    textSize = MeasureText(owner, bounds.Size.Deflate(imageSize.Width + TEXT_IMAGE_MARGIN, 0));
                    // The block is centred horizontally; for example, width 100 with a 16-pixel
                    // image and 40-pixel text gives a 58-pixel block starting at 21, so the image
                    // spans 21 to 37 and the text starts at 39.
                    imageBounds = new Rectangle(bounds.X + (bounds.Width - (imageSize.Width + TEXT_IMAGE_MARGIN + textSize.Width)) / 2, bounds.Y + (bounds.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
                    textBounds = new Rectangle(imageBounds.Right + TEXT_IMAGE_MARGIN, bounds.Y + (bounds.Height - textSize.Height) / 2, textSize.Width, textSize.Height);
                    break;
                case AppliedTextImageRelation.TextBeforeImage:
                    textSize = MeasureText(owner, bounds.Size.Deflate(imageSize.Width + TEXT_IMAGE_MARGIN, 0));
                    textBounds = new Rectangle(bounds.X + (bounds.Width - (textSize.Width + TEXT_IMAGE_MARGIN + imageSize.Width)) / 2, bounds.Y + (bounds.Height - textSize.Height) / 2, textSize.Width, textSize.Height);
                    imageBounds = new Rectangle(textBounds.Right + TEXT_IMAGE_MARGIN, bounds.Y + (bounds.Height - imageSize.Height) / 2, imageSize.Width, imageSize.Height);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Each part is drawn only when it exists; the image is drawn with the owner's theme
            // and current fore color in the computed bounds.
            if (image != null)
            {
                ImageRendering.Render(graphics, owner.Style.Theme, owner.CurrentForeColor, image, imageBounds);
            }

            if (!string.IsNullOrEmpty(text))
            {
                RenderForegroundText(graphics, owner, textBounds);
            }
        }

        /// <summary>
        /// The owner's relation is used only when both text and image are present; otherwise the
        /// result reflects whichever part exists, or None when neither does.
        /// </summary>
        private static AppliedTextImageRelation GetAppliedTextImageRelation(TextImageRelation textImageRelation, bool hasText, bool hasImage)
        {
            AppliedTextImageRelation result;
            if (hasImage && hasText)
            {
                result = (AppliedTextImageRelation)textImageRelation;
            }
            else
            {
                if (hasImage)
                {
                    result = AppliedTextImageRelation.ImageOnly;
                }
                else
                {
                    if (hasText)
                    {
                        result = AppliedTextImageRelation.TextOnly;
                    }
                    else
                    {
                        result = AppliedTextImageRelation.None;
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
