/*
 * Sizes and paints a single image taken from the owner's ImageList. The preferred size is the
 * list's configured image size plus padding and border, whether or not an image is present.
 * Painting looks the image up by index, then by key, and centers it in the bounds. A shared
 * Default instance serves the plain item interface.
 */
using System;
using System.Drawing;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Validation;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
    internal class MetroImageListItemRenderer<T> : MetroRendererBase<T> where T: class, IMetroImageListItem
    {
        protected override bool IsChildComponent
        {
            get { return true; }
        }

        protected override Size GetPreferredSize([NotNull] T owner, Size proposedSize)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }
            Size result;
            // A null list, or a 0×0 image size, leaves only padding and border in the result.
            if (!owner.ImageList.TryGetImageSize(out result))
            {
                result = Size.Empty;
            }
            return result.Inflate(owner.Padding + owner.CurrentBorderThickness);
        }

        protected override void RenderContent(Graphics graphics, T owner, Rectangle bounds)
        {
            base.RenderContent(graphics, owner, bounds);
            Image image;
            // The index is preferred; the key is used only when the index is negative.
            if (ImageListHelper.TryGetImage(owner.ImageList, owner.ImageIndex, owner.ImageKey, out image))
            {
                // Centers the image's own size within the bounds rather than the list's ImageSize.
                var imgBounds = bounds.IntersectAlign(image.Size, ContentAlignment.MiddleCenter);
                ImageRendering.Render(graphics, owner.Style.Theme, owner.CurrentForeColor, owner.CurrentBackColor, image, imgBounds);
            }
        }
    }

    internal class MetroImageListItemRenderer : MetroImageListItemRenderer<IMetroImageListItem>
    {
        /// <summary>
        /// One stateless instance is shared by every owner.
        /// </summary>
        private static IMetroRenderer _Default = new MetroImageListItemRenderer();

        public static IMetroRenderer Default
        {
            get { return _Default; }
        }
    }
}
