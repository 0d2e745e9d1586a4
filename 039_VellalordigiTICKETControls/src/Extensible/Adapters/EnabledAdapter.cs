/*
 * Wraps a component's Enabled property in the shared get/set adapter base and names EnabledChanged
 * as the component event to watch. Handlers added to EnabledChanged are stored on the base's
 * ValueChanged. The Enabled property reads and writes the base's Value, so the base alone decides
 * how values are read, written and reported.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal class EnabledAdapter<TComponent> : GetSetPropertyValueAdapterBase<TComponent, bool>, IEnabledAdapter
        where TComponent : class, IComponent, ISynchronizable, IExtensibleObject<TComponent>
    {
        protected override string ChangedEventName
        {
            get
            {
                // Names the component's own change event as a string, so it must match the event's
                // declared name.
                return @"EnabledChanged";
            }
        }

        protected override string PropertyName
        {
            get
            {
                return @"Enabled";
            }
        }

        public event EventHandler<ValueChangedEventArgs<bool>> EnabledChanged
        {
            add
            {
                ValueChanged += value;
            }

            remove
            {
                ValueChanged -= value;
            }
        }

        public bool Enabled
        {
            get
            {
                return Value;
            }
            set
            {
                this.Value = value;
            }
        }
    }
}
