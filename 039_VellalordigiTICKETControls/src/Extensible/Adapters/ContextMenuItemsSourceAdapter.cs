/*
 * Extension methods that attach, query and detach a MenuItemsSourceAdapter<ContextMenu> on a
 * ContextMenu through the proxy Add, Contains and Remove helpers. The two-argument overload
 * attaches the adapter first, then assigns the given items source to it, and returns that same
 * adapter so the caller can keep configuring it.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  using System;
  using System.Collections;
  using System.Windows.Forms;
  using Vellalor.digiTICKET.Utilities.Adapters;
  using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

  public static class ContextMenuItemsSourceAdapter
  {
    public static IItemsSourceAdapter AddItemsSourceAdapter(this ContextMenu source)
    {
      return source.Add<MenuItemsSourceAdapter<ContextMenu>>();
    }
    public static IItemsSourceAdapter AddItemsSourceAdapter(this ContextMenu source, IEnumerable itemsSource)
    {
      var result = source.AddItemsSourceAdapter();

      result.ItemsSource = itemsSource;

      return result;
    }
    public static Boolean ContainsItemsSourceAdapter(this ContextMenu source)
    {
      return source.Contains<MenuItemsSourceAdapter<ContextMenu>>();
    }
    public static Boolean RemoveItemsSourceAdapter(this ContextMenu source)
    {
      return source.Remove<MenuItemsSourceAdapter<ContextMenu>>();
    }
  }
}
