namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
	using Vellalor.digiTICKET.Utilities.Providers;
	using Vellalor.digiTICKET.Utilities.Adapters;

	/// <summary>
	/// Provides <see cref="Panel" /> extension methods for synchronizing the <see cref="Panel.Controls" /> collection.
	/// </summary>
	public static class PanelItemProviderAdapter
	{
		/// <summary>
		/// Adds an <see cref="IItemProviderAdapter{TItem}" /> that will synchronize items between the source <see cref="System.Windows.Forms.Panel" /> and the <see cref="IItemProviderAdapter{TItem}.ItemsSource" />.
		/// </summary>
		/// <param name="source">The source <see cref="System.Windows.Forms.Panel" />.</param>
		public static IItemProviderAdapter<Control> AddItemProviderAdapter(this Panel source)
		{
			// Panels use the generic item-provider adapter keyed as ItemProviderAdapter<Panel,
			// Control>; Contains and Remove must use the same key.
			return ExtensibleProxyManager.Add<ItemProviderAdapter<Panel, Control>>(source);
		}

		/// <summary>
		/// Adds an <see cref="IItemProviderAdapter{TItem}" /> that will synchronize items between the source <see cref="System.Windows.Forms.Panel" /> and the <see cref="IItemProviderAdapter{TItem}.ItemsSource" />.
		/// </summary>
		/// <param name="source">The source <see cref="System.Windows.Forms.Panel" />.</param>
		/// <param name="itemProvider">The <see cref="IAssociatedItemProvider{TItem}" />.</param>
		public static IItemProviderAdapter<Control> AddItemProviderAdapter(this Panel source, IAssociatedItemProvider<Control> itemProvider)
		{
			// The provider is assigned after the adapter is attached, so synchronization begins
			// with the adapter already registered on the panel.
			var itemProviderAdapter = AddItemProviderAdapter(source);
			itemProviderAdapter.ItemProvider = itemProvider;

			return itemProviderAdapter;
		}

		/// <summary>
		/// Determines whether the source <see cref="System.Windows.Forms.Panel" /> has an associated <see cref="IItemProviderAdapter{TItem}" />.
		/// </summary>
		/// <param name="source">The source <see cref="System.Windows.Forms.Panel" />.</param>
		public static System.Boolean ContainsItemProviderAdapter(this Panel source)
		{
			return ExtensibleProxyManager.Contains<ItemProviderAdapter<Panel, Control>>(source);
		}

		/// <summary>
		/// Removes a previously added <see cref="IItemProviderAdapter{TItem}" /> from the source <see cref="System.Windows.Forms.Panel" />.
		/// </summary>
		/// <param name="source">The source <see cref="System.Windows.Forms.Panel" />.</param>
		public static System.Boolean RemoveItemProviderAdapter(this Panel source)
		{
			// Returns the proxy manager's result, false when no adapter of this key was attached.
			return ExtensibleProxyManager.Remove<ItemProviderAdapter<Panel, Control>>(source);
		}
	}
}
