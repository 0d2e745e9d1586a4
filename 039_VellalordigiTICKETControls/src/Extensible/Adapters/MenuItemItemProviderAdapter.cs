/*
 * Extension methods that let a WinForms MenuItem carry an item-provider adapter, managed by
 * ExtensibleProxyManager under the closed type ItemProviderAdapter<MenuItem, MenuItem>. Add,
 * Contains and Remove all pass that same type argument, so changing it in one means changing it in
 * all three.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters {
  public static class MenuItemItemProviderAdapter {
    public static IItemProviderAdapter<MenuItem> AddItemProviderAdapter(this MenuItem source) {
      return ExtensibleProxyManager.Add<ItemProviderAdapter<MenuItem, MenuItem>>(source);
    }

    /// <summary>
    /// Attaches the adapter and sets its item provider in one call, returning the adapter for
    /// further setup.
    /// </summary>
    public static IItemProviderAdapter<MenuItem> AddItemProviderAdapter(this MenuItem source, IAssociatedItemProvider<MenuItem> itemProvider) {
      var adapter = AddItemProviderAdapter(source);
      adapter.ItemProvider = itemProvider;
      return adapter;
    }

    public static bool ContainsItemProviderAdapter(this MenuItem source) {
      return ExtensibleProxyManager.Contains<ItemProviderAdapter<MenuItem, MenuItem>>(source);
    }

    public static bool RemoveItemProviderAdapter(this MenuItem source) {
      return ExtensibleProxyManager.Remove<ItemProviderAdapter<MenuItem, MenuItem>>(source);
    }
  }
}
