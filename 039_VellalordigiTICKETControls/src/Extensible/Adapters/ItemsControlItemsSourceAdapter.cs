/*
 * Extension methods that attach, query and detach the items-source adapter on an ItemsControl
 * through ExtensibleProxyManager. Each method uses the closed type
 * ItemsControlItemsSourceAdapter<ItemsControl> as the key, so all four operate on the same
 * registration.
 */
using System.Collections;
using Vellalor.digiTICKET.Controls.Layout;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public static class ItemsControlItemsSourceAdapter
	{
		public static IItemsSourceAdapter AddItemsSourceAdapter(this ItemsControl source)
		{
			return ExtensibleProxyManager.Add<ItemsControlItemsSourceAdapter<ItemsControl>>(source);
		}

		public static IItemsSourceAdapter AddItemsSourceAdapter(this ItemsControl source, IEnumerable itemsSource)
		{
			// The adapter is registered first and only then given the source, so the assignment
			// goes through the setter and raises ItemsSourceChanged.
			IItemsSourceAdapter result = source.AddItemsSourceAdapter();
			result.ItemsSource = itemsSource;
			return result;
		}

		public static bool ContainsItemsSourceAdapter(this ItemsControl source)
		{
			return ExtensibleProxyManager.Contains<ItemsControlItemsSourceAdapter<ItemsControl>>(source);
		}

		public static bool RemoveItemsSourceAdapter(this ItemsControl source)
		{
			return ExtensibleProxyManager.Remove<ItemsControlItemsSourceAdapter<ItemsControl>>(source);
		}
	}
}
