using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Attaches to a drop-down tool strip item the provider that creates its child items; its
    /// items-source adapter asks it for each item.
    /// </summary>
    public static class ToolStripDropDownButtonItemProviderAdapter
    {
        public static IItemProviderAdapter<ToolStripItem> AddItemProviderAdapter(this ToolStripDropDownItem source, IAssociatedItemProvider<ToolStripItem> itemProvider)
        {
            var result = ExtensibleProxyManager.Add<ItemProviderAdapter<ToolStripDropDownItem, ToolStripItem>>(source);
            result.ItemProvider = itemProvider;
            return result;
        }
    }
}
