using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Attaches a selected-items adapter to a ListView through ExtensibleProxyManager.
    /// </summary>
    public static class ListViewSelectedItemsAdapter
    {
        /// <summary>
        /// Returns the adapter that was added for this list view.
        /// </summary>
        public static ISelectedItemsAdapter AddSelectedItemsAdapter(this System.Windows.Forms.ListView source)
        {
            return ExtensibleProxyManager.Add<ListViewSelectedItemsAdapter<System.Windows.Forms.ListView>>(source);
        }

        public static bool RemoveSelectedItemsAdapter(this System.Windows.Forms.ListView source)
        {
            // Returns the result of ExtensibleProxyManager.Remove for this list view's adapter.
            return ExtensibleProxyManager.Remove<ListViewSelectedItemsAdapter<System.Windows.Forms.ListView>>(source);
        }
    }
}
