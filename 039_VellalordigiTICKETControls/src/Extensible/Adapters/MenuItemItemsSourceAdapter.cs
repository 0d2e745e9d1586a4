using System.Collections;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  /// <summary>
  /// Provides <see cref="IItemsSourceAdapter"/> for <see cref="MenuItem"/> class.
  /// </summary>
  /// <seealso cref="IItemsSourceAdapter"/>
  /// <seealso cref="MenuItemsSourceAdapter{TMenuItem}"/>
  public static class MenuItemItemsSourceAdapter
  {
    /// <summary>
    /// Returns a <see cref="IItemsSourceAdapter"/> object for the <see cref="MenuItem"/> specified.
    /// </summary>
    /// <param name="source">The <see cref="MenuItem"/> that should be extended.</param>
    /// <returns>A <see cref="IItemsSourceAdapter"/> object that was added to <paramref name="source"/>.</returns>
    /// <remarks>This method can be considered an extension method for the <see cref="MenuItem"/> class.</remarks>
    public static IItemsSourceAdapter AddItemsSourceAdapter(this MenuItem source)
    {
      // Registered under the MenuItemsSourceAdapter<MenuItem> type. Contains and Remove must use
      // the same type argument to find this adapter.
      return ExtensibleProxyManager.Add<MenuItemsSourceAdapter<MenuItem>>(source);
    }

    /// <summary>
    /// Returns a <see cref="IItemsSourceAdapter"/> object for the <paramref name="source"/> specified and applies the
    /// specified items source.
    /// </summary>
    /// <param name="source">The <see cref="MenuItem"/> that should be extended.</param>
    /// <param name="itemsSource">The items source.</param>
    /// <returns>A <see cref="IItemsSourceAdapter"/> object that was added to <paramref name="source"/>.</returns>
    /// <remarks>This method can be considered an extension method for the <see cref="MenuItem"/> class.</remarks>
    public static IItemsSourceAdapter AddItemsSourceAdapter(this MenuItem source, IEnumerable itemsSource)
    {
      // The adapter has to exist before the items source can be assigned to it.
      var adapter = source.AddItemsSourceAdapter();
      adapter.ItemsSource = itemsSource;
      return adapter;
    }

    /// <summary>
    /// Returns a value indicating whether the <paramref name="source"/> specified has a <see cref="IItemsSourceAdapter"/> object.
    /// </summary>
    /// <param name="source">The <see cref="MenuItem"/> to test.</param>
    /// <returns>
    /// <c>true</c> if <paramref name="source"/> contains a <see cref="IItemsSourceAdapter"/> object, <c>false</c> otherwise.
    /// </returns>
    /// <remarks>This method can be considered an extension method for the <see cref="MenuItem"/> class.</remarks>
    public static bool ContainsItemsSourceAdapter(this MenuItem source)
    {
      // Uses the same type argument as AddItemsSourceAdapter, so only adapters added through that
      // method are found.
      return ExtensibleProxyManager.Contains<MenuItemsSourceAdapter<MenuItem>>(source);
    }

    /// <summary>
    /// Removes the <see cref="IItemsSourceAdapter"/> object for the <paramref name="source"/> specified.
    /// </summary>
    /// <param name="source">The source to remove associated <see cref="IItemsSourceAdapter"/> object from.</param>
    /// <returns>
    /// <c>true</c> if an associated <see cref="IItemsSourceAdapter"/> object was removed, <c>false</c> otherwise.
    /// </returns>
    /// <remarks>This method can be considered an extension method for the <see cref="MenuItem"/> class.</remarks>
    public static bool RemoveItemsSourceAdapter(this MenuItem source)
    {
      // Uses the same type argument as AddItemsSourceAdapter. An adapter registered under another
      // type is not removed.
      return ExtensibleProxyManager.Remove<MenuItemsSourceAdapter<MenuItem>>(source);
    }
  }
}
