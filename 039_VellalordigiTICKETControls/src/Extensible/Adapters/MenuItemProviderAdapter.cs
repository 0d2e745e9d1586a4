/*
 * Gives a Menu the same add, check and remove operations for an item-provider adapter, keyed in
 * ExtensibleProxyManager by ItemProviderAdapter<Menu, MenuItem>. Every method passes that one type
 * argument, so Contains and Remove address the adapter kind that Add creates. The overload that
 * takes a provider adds the adapter first and then assigns the provider to the returned adapter.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public static class MenuItemProviderAdapter
	{
		#region Static Methods

		[NotNull]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
			Justification = "Validated by 'ExtensibleProxyManager.Add'")]
		public static IItemProviderAdapter<MenuItem> AddItemProviderAdapter([NotNull] this Menu source)
		{
			// The manager receives only the source; the closed generic type selects the proxy
			// created for it.
			return ExtensibleProxyManager.Add<ItemProviderAdapter<Menu, MenuItem>>(source);
		}

		[NotNull]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
			Justification = "Validated by 'ExtensibleProxyManager.Add'")]
		public static IItemProviderAdapter<MenuItem> AddItemProviderAdapter([NotNull] this Menu source,
			[NotNull] IAssociatedItemProvider<MenuItem> itemProvider)
		{
			// The provider is set only after this call returns a live adapter, so the order of
			// these two steps matters.
			IItemProviderAdapter<MenuItem> itemProviderAdapter = AddItemProviderAdapter(source);
			itemProviderAdapter.ItemProvider = itemProvider;
			return itemProviderAdapter;
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
			Justification = "Validated by 'ExtensibleProxyManager.Contains'")]
		public static bool ContainsItemProviderAdapter([NotNull] this Menu source)
		{
			return ExtensibleProxyManager.Contains<ItemProviderAdapter<Menu, MenuItem>>(source);
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
			Justification = "Validated by 'ExtensibleProxyManager.Remove'")]
		public static bool RemoveItemProviderAdapter([NotNull] this Menu source)
		{
			return ExtensibleProxyManager.Remove<ItemProviderAdapter<Menu, MenuItem>>(source);
		}

		#endregion
	}
}
