/*
 * Connects a ComboBox to the shared selected-index adapter base: items are exposed through a fresh
 * ComboBoxItemsAdapter, change notification comes from the SelectedIndexChanged event, and reads
 * and writes go straight to SelectedIndex.
 */
using sc = System.Collections.Generic;

using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal class ComboBoxSelectedIndexAdapter2<TComponent> : SelectedIndexAdapterBase<TComponent>
        where TComponent : System.Windows.Forms.ComboBox, Utilities.Synchronization.ISynchronizable, System.ServiceModel.IExtensibleObject<TComponent>
    {
        protected override IItemsAdapter CreateItemsAdapter(TComponent component)
        {
            // A new items adapter is built on each call; the component argument is not used here.
            return new ComboBoxItemsAdapter<TComponent>();
        }



        protected override void SelectedChangedEventHandlerAdd(TComponent component, System.EventHandler eventHandler)
        {
            if (component == null) { throw new System.ArgumentNullException("component"); }
            if (eventHandler == null) { throw new System.ArgumentNullException("eventHandler"); }

            // Subscribing to SelectedIndexChanged is how the handler supplied by the base hears
            // about selection changes made by the user or by code.
            component.SelectedIndexChanged += eventHandler;
        }
        protected override void SelectedChangedEventHandlerRemove(TComponent component, System.EventHandler eventHandler)
        {
            if (component == null) { throw new System.ArgumentNullException("component"); }
            if (eventHandler == null) { throw new System.ArgumentNullException("eventHandler"); }

            component.SelectedIndexChanged -= eventHandler;
        }

        protected override int SelectedGet(TComponent component)
        {
            int result;

            if (component == null) { throw new System.ArgumentNullException("component"); }

            // ComboBox reports -1 here when nothing is selected.
            result = component.SelectedIndex;

            return result;
        }
        protected override void SelectedSet(TComponent component, int selectedIndex)
        {
            if (component == null) { throw new System.ArgumentNullException("component"); }

            try
            {
                component.SelectedIndex = selectedIndex;
                component.SelectedIndex = selectedIndex;
            }
            catch (System.Exception x)
            {
                // Errors such as ComboBox rejecting an index below -1 or at or past Items.Count go
                // to the shared handler instead of reaching the caller.
                Utilities.ExceptionHandler.Handle(x);
            }
        }
    }
}
