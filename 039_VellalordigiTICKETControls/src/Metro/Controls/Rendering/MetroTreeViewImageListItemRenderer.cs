/*
 * Sizes and draws one image for a tree view image list item. The owner's own image list, index and
 * key are used where they are set, and otherwise those of its TreeViewImageListItem. The generic
 * class carries the logic, and the non-generic subclass only exposes a shared default instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Rendering
{
  internal class MetroTreeViewImageListItemRenderer<T> : MetroRendererBase<T> where T : class, IMetroTreeViewImageListItem
  {
    protected override bool IsChildComponent
    {
      get { return true; }
    }

    protected override Size GetPreferredSize(T owner, Size proposedSize)
    {
      if (owner == null)
        throw new ArgumentNullException("owner");
      Size result;
      // The image list size comes from the owner's list or, if that is null, the item's list. When
      // no size can be read, only the padding and border remain.
      if (!(owner.ImageList ?? owner.TreeViewImageListItem.ImageList).TryGetImageSize(out result))
        result = Size.Empty;
      return result.Inflate(owner.Padding + owner.CurrentBorderThickness);
    }

    protected override void RenderContent(Graphics graphics, T owner, Rectangle bounds)
    {
      // The base content is drawn first, so the image ends up on top of it.
      base.RenderContent(graphics, owner, bounds);
      Image image;
      var imageList = owner.ImageList ?? owner.TreeViewImageListItem.ImageList;
      // An index of -1 or below counts as unset and falls back to the item's index. Likewise an
      // empty or null key falls back to the item's key.
      var imageIndex = owner.ImageIndex > -1 ? owner.ImageIndex : owner.TreeViewImageListItem.ImageIndex;
      var imageKey = !string.IsNullOrEmpty(owner.ImageKey) ? owner.ImageKey : owner.TreeViewImageListItem.ImageKey;
      if (imageList.TryGetImage(imageKey, imageIndex, out image))
      {
        // The image keeps its own size, centered in the bounds and cut to their intersection.
        // Nothing is drawn when TryGetImage finds no image.
        var dest = bounds.IntersectAlign(image.Size, ContentAlignment.MiddleCenter);
        ImageRendering.Render(graphics, owner.Style.Theme, owner.CurrentForeColor, owner.CurrentBackColor, image, dest);
      }
    }
  }

  internal class MetroTreeViewImageListItemRenderer : MetroTreeViewImageListItemRenderer<IMetroTreeViewImageListItem>
  {
    private static IMetroRenderer _Default = new MetroTreeViewImageListItemRenderer();

    public static IMetroRenderer Default
    {
      get { return _Default; }
    }
  }
}
