/*
 * Attaches an items-source adapter to a MenuStrip through ExtensibleProxyManager. Add, Contains
 * and Remove are all keyed on the same closed generic adapter type, so they refer to the same
 * attachment. The attached adapter fills the strip's items through a ToolStripItemsAdapter.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    #region Attached

    public static class MenuStripItemsSourceAdapter
    {
        public static IItemsSourceAdapter AddItemsSourceAdapter(this MenuStrip source)
        {
            return ExtensibleProxyManager.Add<MenuStripItemsSourceAdapter<MenuStrip>>(source);
        }

        /// <summary>
        /// The adapter is attached through the parameterless overload first, and ItemsSource is
        /// then set on the instance that overload returns.
        /// </summary>
        public static IItemsSourceAdapter AddItemsSourceAdapter(this MenuStrip source, IEnumerable itemsSource)
        {
            var result = source.AddItemsSourceAdapter();
            result.ItemsSource = itemsSource;
            return result;
        }

        public static Boolean ContainsItemsSourceAdapter(this MenuStrip source)
        {
            return ExtensibleProxyManager.Contains<MenuStripItemsSourceAdapter<MenuStrip>>(source);
        }

        public static Boolean RemoveItemsSourceAdapter(this MenuStrip source)
        {
            return ExtensibleProxyManager.Remove<MenuStripItemsSourceAdapter<MenuStrip>>(source);
        }
    }

    #endregion Attached

    internal class MenuStripItemsSourceAdapter<TComponent> : ControlItemsSourceAdapterBase<TComponent> where TComponent : MenuStrip
    {
        #region Methods

        /// <summary>
        /// The component argument is not used, so every attached strip gets a new
        /// ToolStripItemsAdapter.
        /// </summary>
        protected override IItemsAdapter CreateItemsAdapter(TComponent component)
        {
            return new ToolStripItemsAdapter<TComponent>();

        }

        #endregion Methods
    }
}
