using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  /// <summary>
  /// Provides an <see cref="IAssociatedItemProvider{TItem}"/> for <see cref="ImageList"/> class.
  /// </summary>
  /// <seealso cref="IAssociatedItemProvider{TItem}"/>
  /// <seealso cref="ImageIndexProviderAdapter"/>
  public static class ImageListImageIndexProviderAdapter
  {
    #region Methods

    /// <summary>
    /// Returns an <see cref="IAssociatedItemProvider{TItem}"/> object for the <paramref name="source"/> specified.
    /// </summary>
    /// <param name="source">The <see cref="ImageList"/> that should be extended.</param>
    /// <returns>A <see cref="IAssociatedItemProvider{TItem}"/> object that was added to <paramref name="source"/>.</returns>
    /// <remarks>This method can be considered an extension method for the <see cref="ImageList"/> class.</remarks>
    public static IAssociatedItemProvider<int> AddImageIndexProviderAdapter(this ImageList source)
    {
      // Registered under the ImageIndexProviderAdapter type. Contains and Remove must use the same
      // type argument to find this adapter.
      return ExtensibleProxyManager.Add<ImageIndexProviderAdapter>(source);
    }

    /// <summary>
    /// Returns a value indicating whether the <paramref name="source"/> specified has a <see cref="IAssociatedItemProvider{TItem}"/> object.
    /// </summary>
    /// <param name="source">The <see cref="ImageList"/> to test.</param>
    /// <returns><c>true</c> if <paramref name="source"/> contains a <see cref="IAssociatedItemProvider{TItem}"/> object, <c>false</c> otherwise.</returns>
    /// <remarks>This method can be considered an extension method for the <see cref="ImageList"/> class.</remarks>
    public static bool ContainsImageIndexProviderAdapter(this ImageList source)
    {
      // Finds only adapters registered under ImageIndexProviderAdapter, as done by
      // AddImageIndexProviderAdapter.
      return ExtensibleProxyManager.Contains<ImageIndexProviderAdapter>(source);
    }

    /// <summary>
    /// Removes the <see cref="IAssociatedItemProvider{TItem}"/> object for the <paramref name="source"/> specified.
    /// </summary>
    /// <param name="source">The source to remove associated <see cref="IAssociatedItemProvider{TItem}"/> object from.</param>
    /// <returns><c>true</c> if an associated <see cref="IAssociatedItemProvider{TItem}"/> object was removed, <c>false</c> otherwise.</returns>
    /// <remarks>This method can be considered an extension method for the <see cref="ImageList"/> class.</remarks>
    public static bool RemoveImageIndexProviderAdapter(this ImageList source)
    {
      // Removes only the registration made under ImageIndexProviderAdapter. Returns false when
      // there is none.
      return ExtensibleProxyManager.Remove<ImageIndexProviderAdapter>(source);
    }

    #endregion Methods
  }
}
