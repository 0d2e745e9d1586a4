/*
 * Extension methods that attach, detect and detach a selected-item adapter on an extensible combo
 * box. Each one passes the closed type ComboBoxSelectedItemAdapter<ExtensibleComboBox> to
 * ExtensionHelper. The handler overload first adds the adapter and then subscribes the given
 * handler to that adapter's SelectedItemChanged event.
 */
using System;
using System.ServiceModel;
using System.Windows;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    public static class ComboBoxSelectedItemAdapter
    {
        public static ISelectedItemAdapter AddSelectedItemAdapter(this IExtensibleObject<ExtensibleComboBox> source)
        {
            return ExtensionHelper<ExtensibleComboBox>.Add<ComboBoxSelectedItemAdapter<ExtensibleComboBox>>(source);
        }

        public static ISelectedItemAdapter AddSelectedItemAdapter(this IExtensibleObject<ExtensibleComboBox> source, EventHandler<ValueChangedEventArgs> selectedItemChangedHandler)
        {
            // The handler attaches to the adapter object returned here, so the adapter must be
            // added first. The event is found by its name string, which has to match the adapter's
            // event name exactly.
            ISelectedItemAdapter selectedItemAdapter = AddSelectedItemAdapter(source);
            WeakEventManager.AddHandler<ISelectedItemAdapter, EventHandler<ValueChangedEventArgs>>(selectedItemAdapter, "SelectedItemChanged", selectedItemChangedHandler);

            return selectedItemAdapter;
        }

        public static Boolean ContainsSelectedItemAdapter(this IExtensibleObject<ExtensibleComboBox> source)
        {
            return ExtensionHelper<ExtensibleComboBox>.Contains<ComboBoxSelectedItemAdapter<ExtensibleComboBox>>(source);
        }

        public static Boolean RemoveSelectedItemAdapter(this IExtensibleObject<ExtensibleComboBox> source)
        {
            return ExtensionHelper<ExtensibleComboBox>.Remove<ComboBoxSelectedItemAdapter<ExtensibleComboBox>>(source);
        }
    }
}
