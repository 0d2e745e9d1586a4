/*
 * Extension methods that attach, look up and detach an item provider adapter on a TabControl
 * through ExtensibleProxyManager. Add, Contains and Remove all use the same closed type,
 * ItemProviderAdapter<TabControl, TabPage>, as their key.
 */
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public static class TabControlItemProviderAdapter
	{
		#region Methods (4)

		public static IItemProviderAdapter<TabPage> AddItemProviderAdapter
		(this TabControl source)
		{
            return ExtensibleProxyManager.
                   Add<ItemProviderAdapter<TabControl, TabPage>>(source);
		}

		public static IItemProviderAdapter<TabPage> AddItemProviderAdapter
		(this TabControl source, IAssociatedItemProvider<TabPage> itemProvider)
		{
			// Registers the adapter through the parameterless overload first, then assigns the
			// provider to the adapter that comes back.
			var adapter = source.AddItemProviderAdapter();
			adapter.ItemProvider = itemProvider;
			return adapter;
		}

		public static bool ContainsItemProviderAdapter(this TabControl source)
		{
            return ExtensibleProxyManager.
                   Contains<ItemProviderAdapter<TabControl, TabPage>>(source);
		}

        public static bool RemoveItemProviderAdapter(this TabControl source)
		{
            return ExtensibleProxyManager.
                   Remove<ItemProviderAdapter<TabControl, TabPage>>(source);
		}

		#endregion
	}
}
