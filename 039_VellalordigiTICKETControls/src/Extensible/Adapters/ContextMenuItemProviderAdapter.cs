using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Providers;

// ReSharper disable CheckNamespace
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Provides extensions to integrate between MVC and a context menu.
    /// </summary>
    public static class ContextMenuItemProviderAdapter
    {
        /// <summary>
        /// Adds a provider adapter to the context menu.
        /// </summary>
        /// <param name="source">The context menu to which to add the provider adapter to.</param>
        /// <returns>An instance of the provider adapter bound to the context menu.</returns>
        public static IItemProviderAdapter<MenuItem> AddItemProviderAdapter(this ContextMenu source)
        {
            // The adapter is keyed by its type, so Contains and Remove must use the same
            // ItemProviderAdapter<ContextMenu, MenuItem> type argument to find it.
            return ExtensibleProxyManager.Add<ItemProviderAdapter<ContextMenu, MenuItem>>(source);
        }
        /// <summary>
        /// Adds a provider adapter to the context menu.
        /// </summary>
        /// <param name="source">The context menu to which to add the provider adapter to.</param>
        /// <param name="itemProvider">The item provider to bind to the adapter.</param>
        /// <returns>An instance of the provider adapter bound to the context menu.</returns>
        public static IItemProviderAdapter<MenuItem> AddItemProviderAdapter(this ContextMenu source, IAssociatedItemProvider<MenuItem> itemProvider)
        {
            // The provider is set after the adapter is registered, so the adapter is already bound
            // to the menu when the provider is assigned.
            IItemProviderAdapter<MenuItem> result = AddItemProviderAdapter(source);
            result.ItemProvider = itemProvider;
            return result;
        }

        /// <summary>
        /// Determines if the adapter has been added to the context menu.
        /// </summary>
        /// <param name="source">The context menu to which to check.</param>
        /// <returns>True if the adapter has been added to the context menu, otherwise false.</returns>
        public static Boolean ContainsItemProviderAdapter(this ContextMenu source)
        {
            // Checks only for this exact adapter type. An adapter registered with other type
            // arguments is not counted.
            return ExtensibleProxyManager.Contains<ItemProviderAdapter<ContextMenu, MenuItem>>(source);
        }

        /// <summary>
        /// Removes the iten provider adapter from the context menu.
        /// </summary>
        /// <param name="source">The context menu from which to remove the adapter.</param>
        /// <returns>True if the adapter was removed from the context menu, otherwise false.</returns>
        public static Boolean RemoveItemProviderAdapter(this ContextMenu source)
        {
            // Returns false when no adapter of this type was registered, which makes a repeated
            // remove harmless.
            return ExtensibleProxyManager.Remove<ItemProviderAdapter<ContextMenu, MenuItem>>(source);
        }
    }
}
