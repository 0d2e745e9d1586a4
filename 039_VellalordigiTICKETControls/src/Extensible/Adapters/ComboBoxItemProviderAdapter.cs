/*
 * Extension methods on ComboBox that attach, look up and detach an ItemProviderAdapter<ComboBox>
 * through ExtensibleProxyManager, keyed by the combo box.
 */
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public static class ComboBoxItemProviderAdapter
	{
		public static Utilities.Adapters.IItemProviderAdapter AddItemProviderAdapter(this ComboBox source)
		{
			return ExtensibleProxyManager.Add<ItemProviderAdapter<ComboBox>>(source);
		}

		/// <summary>
		/// Attaches an adapter through the overload above, then assigns the given item provider to
		/// it before returning it.
		/// </summary>
		public static Utilities.Adapters.IItemProviderAdapter AddItemProviderAdapter(this ComboBox source, IAssociatedItemProvider itemProvider)
		{
			Utilities.Adapters.IItemProviderAdapter adapter = source.AddItemProviderAdapter();
			adapter.ItemProvider = itemProvider;
			return adapter;
		}

		public static bool ContainsItemProviderAdapter(this ComboBox source)
		{
			return ExtensibleProxyManager.Contains<ItemProviderAdapter<ComboBox>>(source);
		}

		public static bool RemoveItemProviderAdapter(this ComboBox source)
		{
			return ExtensibleProxyManager.Remove<ItemProviderAdapter<ComboBox>>(source);
		}
	}
}
