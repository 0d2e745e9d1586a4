/*
 * Hands out ImageList indexes for arbitrary values. Each value is hashed with VectorGraphicHelper.
 * The first request for a hash renders an image at the list's ImageSize, appends it and caches its
 * index, so later requests with an equal hash reuse that index. Replacing the attached ImageList
 * clears both the cache and the old list's images.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  using System;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
  using Vellalor.digiTICKET.Controls.VectorGraphics;
  using Vellalor.digiTICKET.Data;
  using Vellalor.digiTICKET.Utilities.Providers;

  internal class ImageIndexProviderAdapter : ProxyBehavior<ImageList>, IAssociatedItemProvider<Int32>
  {
    private IDictionary<Int32, Int32> _IndexDictionary = new Dictionary<Int32, Int32>();
    private Object _SyncRoot = new Object();

    Boolean IAssociatedItemProvider.TryGetItem(Object value, out Object result)
    {
      Int32 intResult;
      // A result of -1 marks failure, so the untyped result is -1 whenever the typed lookup fails,
      // and the return value is derived from it.
      result = TryGetItem(value, out intResult) ? intResult : -1;

      return !Object.Equals(result, -1);
    }
    public Boolean TryGetItem(Object value, out Int32 result)
    {
      result = -1;

      if (value != null && AssociatedObject != null)
      {
        lock (_SyncRoot)
        {
          var hashCode = VectorGraphicHelper.GetHashCode(value);

          if (!_IndexDictionary.TryGetValue(hashCode, out result))
          {
            var imageList = Component;

            // The new index is the current count because Images.Add appends at the end; for
            // example, with 3 images already in the list, the value gets index 3.
            result = imageList.Images.Count;

            _IndexDictionary[hashCode] = result;

            imageList.Images.Add(VectorGraphicHelper.GetImage(value, imageList.ImageSize));
          }
        }
      }

      return result > -1;
    }

    protected override void OnComponentChanged(ImageList oldValue, ImageList newValue)
    {
      // The cache dictionary is cleared here along with the old list's images.
      lock (_SyncRoot)
        _IndexDictionary.Clear();
      if (oldValue != null)
        oldValue.Images.Clear();

      base.OnComponentChanged(oldValue, newValue);
    }
  }
}
