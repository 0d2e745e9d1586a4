/*
 * Extension methods that let code holding an IExtensibleObject of ExtensibleImageList add, query
 * and remove an ImageKeyProviderAdapter, each by handing that adapter type to ExtensionHelper for
 * ExtensibleImageList.
 */
using System.ServiceModel;

using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  public static class ImageListImageKeyProviderAdapter
  {
    /// <summary>
    /// Returns the added adapter typed as a provider that associates images with string keys.
    /// </summary>
    public static IAssociatedItemProvider<System.Drawing.Image, string> AddImageKeyProviderAdapter(this IExtensibleObject<ExtensibleImageList> source)
    {
      return ExtensionHelper<ExtensibleImageList>.Add<ImageKeyProviderAdapter<ExtensibleImageList>>(source);
    }

    public static bool ContainsImageKeyProviderAdapter(this IExtensibleObject<ExtensibleImageList> source)
    {
      return ExtensionHelper<ExtensibleImageList>.Contains<ImageKeyProviderAdapter<ExtensibleImageList>>(source);
    }
    
    public static bool RemoveImageKeyProviderAdapter(this IExtensibleObject<ExtensibleImageList> source)
    {
      return ExtensionHelper<ExtensibleImageList>.Remove<ImageKeyProviderAdapter<ExtensibleImageList>>(source);
    }
  }
}
