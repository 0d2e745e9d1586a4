/*
 * Exposes a selected-item adapter for a WinForms ListBox, built on the base class that tracks
 * selection by index. The static extension methods add, find and remove one adapter per list box
 * through ExtensibleProxyManager. All three use the same generic type
 * ListBoxSelectedItemAdapter<ListBox> as the key. The generic class maps the base class's index
 * operations onto the list box's Items collection, its SelectedIndex property and its
 * SelectedIndexChanged event.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters {
    using System;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Adapters;
    using Vellalor.digiTICKET.Utilities.Events;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using System.Windows;
    using System.Windows.Forms;
    using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

    public static class ListBoxSelectedItemAdapter {
        public static ISelectedItemAdapter AddSelectedItemAdapter(this ListBox source) {
            // The proxy is registered under the type ListBoxSelectedItemAdapter<ListBox>. Contains
            // and Remove below use that same type argument, so they find the proxy created here.
            return ExtensibleProxyManager.Add<ListBoxSelectedItemAdapter<ListBox>>(source);
        }
        /// <summary>
        /// The handler is attached weakly by the event name "SelectedItemChanged", so the adapter
        /// does not keep the handler's owner alive. That name must match the adapter's event.
        /// </summary>
        public static ISelectedItemAdapter AddSelectedItemAdapter(this ListBox source,
                                                                  EventHandler<ValueChangedEventArgs> selectedItemChangedHandler) {
            // The adapter is created before the handler is attached because the weak subscription
            // needs an event source. The same adapter instance is returned to the caller.
            var result = source.AddSelectedItemAdapter();
            WeakEventManager.AddHandler<ISelectedItemAdapter, EventHandler<ValueChangedEventArgs>>(result, "SelectedItemChanged", selectedItemChangedHandler);

            return result;
        }

        public static Boolean ContainsSelectedItemAdapter(this ListBox source) {
            return ExtensibleProxyManager.Contains<ListBoxSelectedItemAdapter<ListBox>>(source);
        }

        public static Boolean RemoveSelectedItemAdapter(this ListBox source) {
            return ExtensibleProxyManager.Remove<ListBoxSelectedItemAdapter<ListBox>>(source);
        }
    }

    /// <summary>Источник выделеленного объекта для контролов, базирующихся на значении их индекса</summary>
    internal class ListBoxSelectedItemAdapter<TComponent> : SelectedItemFromIndexAdapterBase<TComponent> where TComponent : ListBox {
        /// <summary>
        /// Returns a new ListBoxItemsAdapter on each call and does not use the component argument.
        /// </summary>
        protected override IItemsAdapter CreateItemsAdapter(TComponent component) {
            return new ListBoxItemsAdapter<TComponent>();
        }
        protected override Object GetElementAt(TComponent component, Int32 index) {
            // The ListBox.Items indexer throws for an index outside 0..Count-1, such as -1 when
            // nothing is selected. Callers must check the index before calling this.
            return component.Items[index];
        }
        protected override Int32 GetIndexOf(TComponent component, Object value) {
            // Items.IndexOf returns -1 when the value is not in the list. Passing that -1 to
            // SelectedSet clears the selection.
            return component.Items.IndexOf(value);
        }

        /// <summary>
        /// Once this subscription is made, the base adapter's handler runs on every index change.
        /// That includes user clicks and the changes made by SelectedSet.
        /// </summary>
        protected override void SelectedChangedEventHandlerAdd(TComponent component, EventHandler eventHandler) {
            if (component == null) {
                throw new ArgumentNullException("component");
            }
            if (eventHandler == null) {
                throw new ArgumentNullException("eventHandler");
            }

            component.SelectedIndexChanged += eventHandler;
        }
        /// <summary>
        /// The -= only detaches the handler if it is given the same delegate instance that was
        /// passed to SelectedChangedEventHandlerAdd.
        /// </summary>
        protected override void SelectedChangedEventHandlerRemove(TComponent component, EventHandler eventHandler) {
            if (component == null) { throw new ArgumentNullException("component"); }
            if (eventHandler == null) { throw new ArgumentNullException("eventHandler"); }

            component.SelectedIndexChanged -= eventHandler;
        }

        protected override Int32 SelectedGet(TComponent component) {
            if (component == null) { throw new ArgumentNullException("component"); }

            // SelectedIndex is -1 when no item is selected.
            return component.SelectedIndex;
        }
        protected override void SelectedSet(TComponent component, Int32 index) {
            if (component == null) { throw new ArgumentNullException("component"); }

            // Setting SelectedIndex raises SelectedIndexChanged, so the subscribed handler also
            // fires for changes made in code. A value below -1 or at least Items.Count throws
            // ArgumentOutOfRangeException.
            component.SelectedIndex = index;
        }
    }
}
