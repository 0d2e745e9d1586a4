/*
 * Exposes a TabControl's selected TabPage through ISelectedItemAdapter. The extension methods
 * attach, query and detach a TabControlSelectedItemAdapter<TabControl> through
 * ExtensibleProxyManager, keyed by the control. The generic class supplies the tab-specific hooks
 * its base class calls: it maps indexes to TabPages and back, reads and writes SelectedIndex, and
 * subscribes to SelectedIndexChanged.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class TabControlSelectedItemAdapter
    {
        public static ISelectedItemAdapter AddSelectedItemAdapter(this TabControl source)
        {
            return ExtensibleProxyManager.Add<TabControlSelectedItemAdapter<TabControl>>(source);
        }

        public static ISelectedItemAdapter AddSelectedItemAdapter(this TabControl source, EventHandler<ValueChangedEventArgs> selectedItemChangedHandler)
        {
            var adapter = source.AddSelectedItemAdapter();

            // The handler is attached by event name, so the string must match the adapter's event
            // name exactly.
            WeakEventManager.AddHandler(adapter, "SelectedItemChanged", selectedItemChangedHandler);

            return adapter;
        }

        public static bool ContainsSelectedItemAdapter(this TabControl source)
        {
            return ExtensibleProxyManager.Contains<TabControlSelectedItemAdapter<TabControl>>(source);
        }

        public static bool RemoveSelectedItemAdapter(this TabControl source)
        {
            return ExtensibleProxyManager.Remove<TabControlSelectedItemAdapter<TabControl>>(source);
        }
    }

    internal class TabControlSelectedItemAdapter<TComponent> : SelectedItemFromIndexAdapterBase<TComponent>
        where TComponent : TabControl
    {
        protected override IItemsAdapter CreateItemsAdapter(TComponent component)
        {
            // Returns a new items adapter on each call. The component argument is not used.
            return new TabControlItemsAdapter<TComponent>();
        }

        protected override object GetElementAt(TComponent component, int index)
        {
            // The index is passed straight to the TabPages indexer, so an out-of-range value
            // throws there.
            return component.TabPages[index];
        }

        protected override int GetIndexOf(TComponent component, object value)
        {
            // A value that is not a TabPage, including null, gives -1. A TabPage that belongs to
            // another control also gives -1, because IndexOf does not find it.
            var item = value as TabPage;

            return item == null ? -1 : component.TabPages.IndexOf(item);
        }

        protected override void SelectedChangedEventHandlerAdd(TComponent component, EventHandler eventHandler)
        {
            component.SelectedIndexChanged += eventHandler;
        }

        protected override void SelectedChangedEventHandlerRemove(TComponent component, EventHandler eventHandler)
        {
            component.SelectedIndexChanged -= eventHandler;
        }

        protected override int SelectedGet(TComponent component)
        {
            return component.SelectedIndex;
        }

        protected override void SelectedSet(TComponent component, int index)
        {
            // The index is written unchanged, so range checks are left to the TabControl.
            component.SelectedIndex = index;
        }
    }
}
