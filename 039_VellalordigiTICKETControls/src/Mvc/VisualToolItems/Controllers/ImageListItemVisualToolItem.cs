/*
 * Holds the image index and image key for a commanding tool item that is bound through
 * ImageListItemBinding. Each property normalizes its input and raises its changed event only when
 * the stored value really changes.
 */
using System;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Binding;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
  [VisualToolItemBinding(typeof(ImageListItemBinding))]
  internal class ImageListItemVisualToolItem : CommandingVisualToolItem, IImageListItemVisualToolItem
  {
    private int _ImageIndex = -1;
    private string _ImageKey = string.Empty;

    public event EventHandler ImageIndexChanged;

    public event EventHandler ImageKeyChanged;

    public int ImageIndex
    {
      get { return _ImageIndex; }
      set
      {
        // Any negative index collapses to -1, so -5 is stored as -1. Setting -1 again raises no
        // event.
        value = Math.Max(value, -1);
        if (_ImageIndex != value)
        {
          _ImageIndex = value;
          OnImageIndexChanged();
        }
      }
    }

    public string ImageKey
    {
      get { return _ImageKey; }
      set
      {
        // Null is stored as an empty string, so assigning null to an empty key raises no event.
        value = value ?? string.Empty;
        if (_ImageKey != value)
        {
          _ImageKey = value;
          OnImageKeyChanged();
        }
      }
    }

    protected virtual void OnImageIndexChanged()
    {
      // The handler is copied to a local so an unsubscribe between the null check and the call
      // cannot leave a null delegate to invoke.
      var handler = ImageIndexChanged;
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    protected virtual void OnImageKeyChanged()
    {
      var handler = ImageKeyChanged;
      if (handler != null)
        handler(this, EventArgs.Empty);
    }
  }
}
