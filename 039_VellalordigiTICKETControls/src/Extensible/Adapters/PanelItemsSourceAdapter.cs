/*
 * Extension methods let a Panel get, test for and lose an items-source adapter through
 * ExtensibleProxyManager, keyed in every case by PanelItemsSourceAdapter<Panel>. The adapter class
 * itself only supplies the items adapter its control base class asks for.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Layout;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class PanelItemsSourceAdapter
    {
        public static IItemsSourceAdapter AddItemsSourceAdapter(this Panel source)
        {
            return ExtensibleProxyManager.Add<PanelItemsSourceAdapter<Panel>>(source);
        }

        public static IItemsSourceAdapter AddItemsSourceAdapter(this Panel source, IEnumerable itemsSource)
        {
            // This overload reuses the parameterless one and then sets the source on whatever
            // adapter that returns.
            var adapter = AddItemsSourceAdapter(source);
            adapter.ItemsSource = itemsSource;
            return adapter;
        }

        public static bool ContainsItemsSourceAdapter(this Panel source)
        {
            return ExtensibleProxyManager.Contains<PanelItemsSourceAdapter<Panel>>(source);
        }

        public static bool RemoveItemsSourceAdapter(this Panel source)
        {
            return ExtensibleProxyManager.Remove<PanelItemsSourceAdapter<Panel>>(source);
        }
    }

    internal class PanelItemsSourceAdapter<TComponent> : ControlItemsSourceAdapterBase<TComponent>
        where TComponent : Panel
    {
        /// <summary>
        /// Each call yields a new ControlItemsAdapter typed for the same panel type.
        /// </summary>
        protected override IItemsAdapter CreateItemsAdapter(TComponent component)
        {
            return new ControlItemsAdapter<TComponent>();
        }
    }
}
