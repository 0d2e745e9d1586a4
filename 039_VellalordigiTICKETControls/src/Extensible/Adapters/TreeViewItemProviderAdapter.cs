namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Adapters;
	using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
	using Vellalor.digiTICKET.Utilities.Providers;

	/// <summary>
	/// Provides extension methods for managing the item provider adapters for tree views.
	/// </summary>
	public static class TreeViewItemProviderAdapter
	{
		#region Methods

		/// <summary>
		/// Adds a new item provider adapter for the specified tree view.
		/// </summary>
		/// <param name="source">The tree view to add the item provider adapter to.</param>
		/// <returns>The newly added item provider adapter.</returns>
		public static IItemProviderAdapter<TreeNode> AddItemProviderAdapter( this TreeView source )
		{
			// Uses ItemProviderAdapter with TreeView and TreeNode as its proxy type, so Contains
			// and Remove below must use the same closed generic type to find it.
			return ExtensibleProxyManager.Add<ItemProviderAdapter<TreeView, TreeNode>>( source );
		}

		/// <summary>
		/// The provider is assigned after the adapter is attached, so the adapter is live on the
		/// tree view with no provider for a moment.
		/// </summary>
		public static IItemProviderAdapter<TreeNode> AddItemProviderAdapter( this TreeView source, IAssociatedItemProvider<TreeNode> itemProvider )
		{
			var adapter = AddItemProviderAdapter( source );
			adapter.ItemProvider = itemProvider;
			return adapter;
		}

		/// <summary>
		/// Determines whether the specified tree view contains an item provider adapter.
		/// </summary>
		/// <param name="source">The source on which this extension applies.</param>
		/// <returns>true if the specified tree view contains an item provider adapter; otherwise, false.</returns>
		public static bool ContainsItemProviderAdapter( this TreeView source )
		{
			return ExtensibleProxyManager.Contains<ItemProviderAdapter<TreeView, TreeNode>>( source );
		}

		/// <summary>
		/// Removes the item provider adapter from the specified tree view.
		/// </summary>
		/// <param name="source">The tree view whose item provider adapter will be removed.</param>
		/// <returns>true if the item provider adapter has been removed from the specified tree view; otherwise, false.</returns>
		public static bool RemoveItemProviderAdapter( this TreeView source )
		{
			return ExtensibleProxyManager.Remove<ItemProviderAdapter<TreeView, TreeNode>>( source );
		}

		#endregion
	}
}
