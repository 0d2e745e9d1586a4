using System;
using System.Collections;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Contains a service adapter to carry additional properties to <see cref="Menu"/>;
    /// </summary>
    public static class MenuItemsSourceAdapter
    {
        #region Extension methods

        /// <summary>
        /// Ensures the specified source component carries a <see cref="ItemsSourceAdapterBase{T}"/> service to host the custom properties.
        /// </summary>
        /// <param name="source">An <see cref="Menu"/> instance.</param>
        public static IItemsSourceAdapter AddItemsSourceAdapter(this Menu source)
        {
            // The proxy manager keys the adapter by its closed generic type, so Add, Contains and
            // Remove all have to use MenuItemsSourceAdapter<Menu> to refer to the same service.
            return ExtensibleProxyManager.Add<MenuItemsSourceAdapter<Menu>>(source);
        }

        /// <summary>
        /// Ensures the specified source component carries a <see cref="ItemsSourceAdapterBase{T}"/> service to host the custom properties.
        /// </summary>
        /// <param name="source">An <see cref="Menu"/> instance.</param>
        /// <param name="itemsSource">The items source that includes collection of <see cref="object"/> that represents items.</param>
        public static IItemsSourceAdapter AddItemsSourceAdapter(this Menu source, IEnumerable itemsSource)
        {
            // The adapter is attached first and then given its items source, so the source is
            // assigned on the same instance that Add returned.
            var adapter = source.AddItemsSourceAdapter();
            adapter.ItemsSource = itemsSource;
            return adapter;
        }

        /// <summary>
        /// Determines whether the specified source component carries a <see cref="ItemsSourceAdapterBase{T}"/> service instance.
        /// </summary>
        /// <param name="source">An <see cref="Menu"/> instance.</param>
        public static bool ContainsItemsSourceAdapter(this Menu source)
        {
            // Only the Menu-typed adapter is looked for; an adapter registered under a different
            // generic argument is not detected.
            return ExtensibleProxyManager.Contains<MenuItemsSourceAdapter<Menu>>(source);
        }

        /// <summary>
        /// Removes the specified source component carries a <see cref="ItemsSourceAdapterBase{T}"/> service to host the custom properties.
        /// </summary>
        /// <param name="source">An <see cref="Menu"/> instance.</param>
        /// <returns>
        /// true if contains a <see cref="ItemsSourceAdapterBase{T}"/> service as the source; otherwise, false.
        /// </returns>
        public static bool RemoveItemsSourceAdapter(this Menu source)
        {
            // Returns whether an adapter was present to remove.
            return ExtensibleProxyManager.Remove<MenuItemsSourceAdapter<Menu>>(source);
        }

        #endregion Extension methods
    }

    /// <summary>
    /// Implements a service adapter to hold additional <see cref="Menu"/> properties.
    /// </summary>
    internal class MenuItemsSourceAdapter<TComponent> : ItemsSourceAdapterBase<TComponent> where TComponent : Menu
    {
        #region Methods

        /// <summary>
        /// Creates a new instance of <see cref="IItemsAdapter"/>.
        /// </summary>
        protected override IItemsAdapter CreateItemsAdapter(TComponent component)
        {
            // A new items adapter is created for each call; the component itself is not needed to
            // build it.
            return new MenuItemsAdapter<TComponent>();
        }

        /// <summary>
        /// Resume items adapter object from instance.
        /// </summary>
        protected override void ResumeLayout(TComponent component, bool performLayout)
        {
        }

        /// <summary>
        /// Suspend items adapter object from instance.
        /// </summary>
        protected override void SuspendLayout(TComponent component)
        {
        }

        #endregion Methods
    }
}
