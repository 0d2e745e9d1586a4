namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	using System;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Adapters;
	using Vellalor.digiTICKET.Utilities.Decorators;
	using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

	/// <summary>
	/// Provides extension methods for managing the decorator adapters for tree views.
	/// </summary>
	public static class TreeNodeDecoratorAdapter
	{
		#region Methods

		/// <summary>
		/// Adds a new decorator adapter for the specified tree view.
		/// </summary>
		/// <param name="source">The tree view to add the decorator adapter to.</param>
		/// <returns>The newly added decorator adapter.</returns>
		public static IItemDecoratorAdapter<TreeNode> AddItemDecoratorAdapter( this TreeView source )
		{
			// Uses ItemDecoratorAdapter with TreeView and TreeNode as its proxy type; Contains and
			// Remove use the same closed type to find it.
			return ExtensibleProxyManager.Add<ItemDecoratorAdapter<TreeView, TreeNode>>( source );
		}

		/// <summary>
		/// The decorator is assigned after the adapter is attached to the tree view, so it briefly
		/// runs with no decorator.
		/// </summary>
		public static IItemDecoratorAdapter<TreeNode> AddItemDecoratorAdapter( this TreeView source, IItemDecorator<TreeNode> itemDecorator )
		{
			var adapter = AddItemDecoratorAdapter( source );
			adapter.ItemDecorator = itemDecorator;
			return adapter;
		}

		/// <summary>
		/// Determines whether the specified tree view contains a decorator adapter.
		/// </summary>
		/// <param name="source">The source on which this extension applies.</param>
		/// <returns>true if the specified tree view contains a decorator adapter; otherwise, false.</returns>
		public static bool ContainsItemDecoratorAdapter( this TreeView source )
		{
			return ExtensibleProxyManager.Contains<ItemDecoratorAdapter<TreeView, TreeNode>>( source );
		}

		/// <summary>
		/// Removes the decorator adapter from the specified tree view.
		/// </summary>
		/// <param name="source">The tree view whose decorator adapter will be removed.</param>
		/// <returns>true if the decorator adapter has been removed from the specified tree view; otherwise, false.</returns>
		public static bool RemoveItemDecoratorAdapter( this TreeView source )
		{
			return ExtensibleProxyManager.Remove<ItemDecoratorAdapter<TreeView, TreeNode>>( source );
		}

		#endregion
	}
}
