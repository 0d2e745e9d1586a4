/*
 * Extension methods that attach, look up and detach an item-provider adapter on an extensible main
 * menu, all through ExtensionHelper<ExtensibleMainMenu>. Attaching comes in two item types,
 * MenuItem and ExtensibleMenuItem. The overloads that take a provider first attach the adapter and
 * then assign its ItemProvider.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Providers;
using System.Windows.Forms;
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Método de extensión para <see cref="ExtensibleMainMenu"/> que agrega seguimiento a la propiedad
    /// <see cref="ExtensibleMainMenu.ItemProvider"/>.
    /// </summary>
    public static class MainMenuItemProviderAdapter
    {
        #region AddItemProviderAdapter ###############################################################################

        /// <summary>
        /// Attaches a new MenuItem-typed adapter and returns it with ItemProvider still unassigned.
        /// </summary>
        public static IItemProviderAdapter<MenuItem> AddItemProviderAdapter(this IExtensibleObject<ExtensibleMainMenu> source)
        {
            return ExtensionHelper<ExtensibleMainMenu>.Add<ItemProviderAdapter<ExtensibleMainMenu, MenuItem>>(source);
        }

        public static IItemProviderAdapter<MenuItem> AddItemProviderAdapter(
            this IExtensibleObject<ExtensibleMainMenu> source, IAssociatedItemProvider<MenuItem> itemProvider)
        {
            IItemProviderAdapter<MenuItem> adapter = source.AddItemProviderAdapter();
            // The adapter must already be attached before the provider is assigned, so this order
            // is required.
            adapter.ItemProvider = itemProvider;
            return adapter;
        }

        /// <summary>
        /// This needs its own name because its parameter list matches the method above, and C#
        /// cannot overload on return type alone.
        /// </summary>
        private static IItemProviderAdapter<ExtensibleMenuItem> AddItemProviderAdapter2(
            this IExtensibleObject<ExtensibleMainMenu> source)
        {
            return ExtensionHelper<ExtensibleMainMenu>.Add<ItemProviderAdapter<ExtensibleMainMenu, ExtensibleMenuItem>>(source);
        }

        /// <summary>
        /// Which overload runs depends on the provider's compile-time item type. Casting a provider
        /// to IAssociatedItemProvider&lt;ExtensibleMenuItem&gt; selects this one.
        /// </summary>
        public static IItemProviderAdapter<ExtensibleMenuItem> AddItemProviderAdapter(
            this IExtensibleObject<ExtensibleMainMenu> source, IAssociatedItemProvider<ExtensibleMenuItem> itemProvider)
        {
            IItemProviderAdapter<ExtensibleMenuItem> adapter = source.AddItemProviderAdapter2();
            adapter.ItemProvider = itemProvider;
            return adapter;
        }
        #endregion

        #region ContainsItemProviderAdapter ##########################################################################

        public static bool ContainsItemProviderAdapter(this IExtensibleObject<ExtensibleMainMenu> source)
        {
            // Only the MenuItem-typed adapter counts here. ItemProviderAdapter<ExtensibleMainMenu,
            // ExtensibleMenuItem> is a distinct closed generic type.
            return ExtensionHelper<ExtensibleMainMenu>.Contains<ItemProviderAdapter<ExtensibleMainMenu, MenuItem>>(source);
        }
        #endregion

        #region RemoveItemProviderAdapter ############################################################################

        public static bool RemoveItemProviderAdapter(this IExtensibleObject<ExtensibleMainMenu> source)
        {
            // Like the check above, this detaches only the MenuItem-typed adapter.
            return ExtensionHelper<ExtensibleMainMenu>.Remove<ItemProviderAdapter<ExtensibleMainMenu, MenuItem>>(source);
        }
        #endregion
    }
}
