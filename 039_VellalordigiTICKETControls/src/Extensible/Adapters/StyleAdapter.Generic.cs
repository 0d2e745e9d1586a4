/*
 * Exposes a component property named "Style" through the generic get/set property adapter,
 * presenting the base Value and ValueChanged members as Style and StyleChanged for IStyleAdapter
 * callers.
 */
using System;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal class StyleAdapter<TComponent, TStyle> : GetSetPropertyValueAdapterBase<TComponent, TStyle>, Extensible.Adapters.IStyleAdapter<TStyle>
        where TComponent : class, System.ComponentModel.IComponent, Utilities.Synchronization.ISynchronizable, System.ServiceModel.IExtensibleObject<TComponent>
        {
        protected override string ChangedEventName
        {
            // Null means no component event name is given to the base for observing Style changes.
            get { return null; }
        }

        protected override string PropertyName
        {
            get { return "Style"; }
        }


        public event EventHandler<ValueChangedEventArgs<TStyle>> StyleChanged
        {
            // Handlers are stored on the base ValueChanged event, so subscribers through either
            // name are the same list.
            add { ValueChanged += value; }
            remove { ValueChanged -= value; }
        }


        public TStyle Style
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
