namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Utilities.Adapters;
	using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

	/// <summary>
	/// Provides <see cref="ListBox" /> extension methods for synchronizing the <see cref="System.Windows.Forms.ListBox.Items" /> collection.
	/// </summary>
	public static class ListBoxItemsSourceAdapter
	{
		/// <summary>
		/// Adds an <see cref="IItemProviderAdapter{TItem}" /> that will synchronize items between the source <see cref="System.Windows.Forms.ListBox" /> and the <see cref="IItemProviderAdapter{TItem}.ItemsSource" />.
		/// </summary>
		/// <param name="source">The source <see cref="System.Windows.Forms.ListBox" />.</param>
		public static IItemsSourceAdapter AddItemsSourceAdapter(this ListBox source)
		{
			// Attaches through the proxy manager keyed by the concrete generic type, so Contains
			// and Remove below must use the same type argument to find it.
			return ExtensibleProxyManager.Add<ListBoxItemsSourceAdapter<ListBox>>(source);
		}

		/// <summary>
		/// Adds an <see cref="IItemProviderAdapter{TItem}" /> that will synchronize items between the source <see cref="System.Windows.Forms.ListBox" /> and the <see cref="IItemProviderAdapter{TItem}.ItemsSource" />.
		/// </summary>
		/// <param name="source">The source <see cref="System.Windows.Forms.ListBox" />.</param>
		/// <param name="itemsSource">The <see cref="System.Collections.IEnumerable" />.</param>
		public static IItemsSourceAdapter AddItemsSourceAdapter(this ListBox source, System.Collections.IEnumerable itemsSource)
		{
			// The adapter is attached first and the source assigned afterwards, so syncing starts
			// only once the adapter is registered on the list box.
			var itemsSourceAdapter = AddItemsSourceAdapter(source);
			itemsSourceAdapter.ItemsSource = itemsSource;

			return itemsSourceAdapter;
		}

		/// <summary>
		/// Determines whether the source <see cref="System.Windows.Forms.ListBox" /> has an associated <see cref="IItemProviderAdapter{TItem}" />.
		/// </summary>
		/// <param name="source">The source <see cref="System.Windows.Forms.ListBox" />.</param>
		public static Boolean ContainsItemsSourceAdapter(this ListBox source)
		{
			// Checks for an adapter of exactly ListBoxItemsSourceAdapter<ListBox>; an adapter
			// registered under another type argument is not reported.
			return ExtensibleProxyManager.Contains<ListBoxItemsSourceAdapter<ListBox>>(source);
		}

		/// <summary>
		/// Removes a previously added <see cref="IItemProviderAdapter{TItem}" /> from the source <see cref="System.Windows.Forms.ListBox" />.
		/// </summary>
		/// <param name="source">The source <see cref="System.Windows.Forms.ListBox" />.</param>
		public static Boolean RemoveItemsSourceAdapter(this ListBox source)
		{
			return ExtensibleProxyManager.Remove<ListBoxItemsSourceAdapter<ListBox>>(source);
		}
	}
}
