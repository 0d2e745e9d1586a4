using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Provides static helper methods for adding and removing <see cref="IItemDecoratorAdapter{TItem}"/> 
    /// extensions to <see cref="ListView"/> components.
    /// </summary>
    public static class ListViewItemDecoratorAdapter
    {
        #region Helper Methods...
        /// <summary>
        /// Adds an <see cref="IItemDecoratorAdapter{TItem}"/> extension to the specified
        /// <see cref="ListView"/> component.
        /// </summary>
        /// <param name="source">The <see cref="ListView"/> associated with this operation.</param>
        /// <returns>The <see cref="IItemDecoratorAdapter{TItem}"/> extension which has been added to the <see cref="ListView"/>.</returns>
        public static IItemDecoratorAdapter<ListViewItem> AddItemDecoratorAdapter(this ListView source)
        {
            // The extension is keyed by the closed generic adapter type over ListView, so Contains
            // and Remove must use that same type to find it.
            return ExtensibleProxyManager.Add<ItemDecoratorAdapter<ListView, ListViewItem>>(source);
        }
        /// <summary>
        /// Adds an <see cref="IItemDecoratorAdapter{TItem}"/> extension to the specified
        /// <see cref="ListView"/> component.
        /// </summary>
        /// <param name="source">The <see cref="ListView"/> associate with this operation.</param>
        /// <param name="itemDecorator">The <see cref="IItemDecorator{TItem}"/> to initialize the new 
        /// extension's <see cref="IItemDecoratorAdapter{TItem}.ItemDecorator"/> property to be initialized to.</param>
        /// <returns>The <see cref="IItemDecoratorAdapter{TItem}"/> extension which has been added to the <see cref="ListView"/>.</returns>
        public static IItemDecoratorAdapter<ListViewItem> AddItemDecoratorAdapter(this ListView source,
            IItemDecorator<ListViewItem> itemDecorator)
        {
            // The decorator is assigned after the adapter has been attached, so the adapter's
            // change handling sees an attached control.
            var result = AddItemDecoratorAdapter(source);
            result.ItemDecorator = itemDecorator;
            return result;
        }
        /// <summary>
        /// Determines whether the specified list view has an <see cref="IItemDecoratorAdapter{TItem}"/> extension.
        /// </summary>
        /// <param name="source">The <see cref="ListView"/> to check for the extension.</param>
        /// <returns>
        /// A value indicating whether the <see cref="ListView"/> has the extension
        /// </returns>
        public static bool ContainsItemDecoratorAdapter(this ListView source)
        {
            return ExtensibleProxyManager.Contains<ItemDecoratorAdapter<ListView, ListViewItem>>(source);
        }

        /// <summary>
        /// Removes the <see cref="IItemDecoratorAdapter{TItem}"/> extension from the specified list view.
        /// </summary>
        /// <param name="source">The <see cref="ListView"/> with the extension to remove.</param>
        /// <returns>
        /// A value indicating whether the extension has been removed.
        /// </returns>
        public static bool RemoveItemDecoratorAdapter(this ListView source)
        {
            return ExtensibleProxyManager.Remove<ItemDecoratorAdapter<ListView, ListViewItem>>(source);
        }
        #endregion
    }
}
