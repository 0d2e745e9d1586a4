using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Provides extension methods for tree view objects.
    /// </summary>
    public static class TreeViewItemsSourceAdapter
    {
        /// <summary>
        /// Adds a items source adapter to the specified tree view.
        /// </summary>
        /// <param name="source">The tree view.</param>
        /// <returns>The items source adapter.</returns>

        public static Utilities.Adapters.IItemsSourceAdapter AddItemsSourceAdapter(this TreeView source)
        {
            // The closed generic type is the key the proxy manager uses, so Add, Contains and
            // Remove must all name the same TreeViewItemsSourceAdapter<TreeView> or they will not
            // find each other's adapter.
            return Utilities.Extensibility.Proxy.ExtensibleProxyManager.Add<TreeViewItemsSourceAdapter<TreeView>>(source);
        }

        /// <summary>
        /// Adds a items source adapter to the specified tree view.
        /// </summary>
        /// <param name="source">The tree view.</param>
        /// <param name="itemsSource">The initial items source.</param>
        /// <returns>The items source adapter.</returns>

        public static Utilities.Adapters.IItemsSourceAdapter AddItemsSourceAdapter(this TreeView source, System.Collections.IEnumerable itemsSource)
        {
            // The adapter is attached first and only then given its source, so the initial items
            // go through the same path as any later change to ItemsSource.
            var adapter = source.AddItemsSourceAdapter();

            adapter.ItemsSource = itemsSource;

            return adapter;
        }

        /// <summary>
        /// Determines whether there is an items source adapter attached to the specified tree view.
        /// </summary>
        /// <param name="source">The tree view.</param>
        /// <returns>Whether this instance contains an items source adapter.</returns>

        public static bool ContainsItemsSourceAdapter(this TreeView source)
        {
            return Utilities.Extensibility.Proxy.ExtensibleProxyManager.Contains<TreeViewItemsSourceAdapter<TreeView>>(source);
        }

        /// <summary>
        /// Removes the items source adapter from the specified tree view.
        /// </summary>
        /// <param name="source">The tree view.</param>
        /// <returns>Whether this instance contained an items source adapter.</returns>

        public static bool RemoveItemsSourceAdapter(this TreeView source)
        {
            return Utilities.Extensibility.Proxy.ExtensibleProxyManager.Remove<TreeViewItemsSourceAdapter<TreeView>>(source);
        }
    }

    /// <summary>
    /// Only supplies the tree-specific items adapter; attaching to and detaching from the control
    /// are left to the base class.
    /// </summary>
    internal class TreeViewItemsSourceAdapter<TTreeView> : ControlItemsSourceAdapterBase<TTreeView>
        where TTreeView : TreeView
    {
        /// <summary>
        /// Creates a new items adapter.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>A new items adapter</returns>

        protected override IItemsAdapter CreateItemsAdapter(TTreeView component)
        {
            // The component is not passed in here; the items adapter receives its tree view later
            // through its own component change.
            return new TreeViewItemsAdapter<TTreeView>();
        }
    }
}
