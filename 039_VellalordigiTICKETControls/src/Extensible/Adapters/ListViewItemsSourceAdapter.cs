/*
 * Extension methods that attach, test for and detach an items-source adapter on a ListView through
 * ExtensibleProxyManager. All three always use the ListView-typed generic adapter as the key, so a
 * derived list view is handled as a plain ListView. The overload that takes an items source
 * attaches the adapter first and then assigns ItemsSource on the adapter it got back.
 */
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class ListViewItemsSourceAdapter
    {
        public static IItemsSourceAdapter AddItemsSourceAdapter(this System.Windows.Forms.ListView source)
        {
            return ExtensibleProxyManager.Add<ListViewItemsSourceAdapter<System.Windows.Forms.ListView>>(source);
        }

        public static IItemsSourceAdapter AddItemsSourceAdapter(this System.Windows.Forms.ListView source,
                                                                System.Collections.IEnumerable itemsSource)
        {
            // Assigning after the Add means the source lands on the adapter instance that the
            // manager registered, and that same instance is returned.
            IItemsSourceAdapter behavior = source.AddItemsSourceAdapter();
            behavior.ItemsSource = itemsSource;
            return behavior;
        }

        public static bool ContainsItemsSourceAdapter(this System.Windows.Forms.ListView source)
        {
            return ExtensibleProxyManager.Contains<ListViewItemsSourceAdapter<System.Windows.Forms.ListView>>(source);
        }

        public static bool RemoveItemsSourceAdapter(this System.Windows.Forms.ListView source)
        {
            return ExtensibleProxyManager.Remove<ListViewItemsSourceAdapter<System.Windows.Forms.ListView>>(source);
        }
    }
}
