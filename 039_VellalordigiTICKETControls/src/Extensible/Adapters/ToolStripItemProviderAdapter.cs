/*
 * Extension methods that attach, query and detach an ItemProviderAdapter<ToolStrip, ToolStripItem>
 * on a ToolStrip through the proxy Add, Contains and Remove helpers. The two-argument overload
 * attaches the adapter, sets the given ToolStripItem provider on it, and returns that adapter so
 * the caller can change the provider later.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  using System;
  using System.Windows.Forms;
  using Vellalor.digiTICKET.Utilities.Adapters;
  using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
  using Vellalor.digiTICKET.Utilities.Providers;

  public static class ToolStripItemProviderAdapter
  {
    public static IItemProviderAdapter<ToolStripItem> AddItemProviderAdapter(this ToolStrip source)
    {
      return source.Add<ItemProviderAdapter<ToolStrip, ToolStripItem>>();
    }
    public static IItemProviderAdapter<ToolStripItem> AddItemProviderAdapter(this ToolStrip source, IAssociatedItemProvider<ToolStripItem> itemProvider)
    {
      var result = source.AddItemProviderAdapter();

      result.ItemProvider = itemProvider;

      return result;
    }
    public static Boolean ContainsItemProviderAdapter(this ToolStrip source)
    {
      return source.Contains<ItemProviderAdapter<ToolStrip, ToolStripItem>>();
    }
    public static Boolean RemoveItemProviderAdapter(this ToolStrip source)
    {
      return source.Remove<ItemProviderAdapter<ToolStrip, ToolStripItem>>();
    }
  }
}
