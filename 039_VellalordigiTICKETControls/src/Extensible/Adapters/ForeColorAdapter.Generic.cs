/*
 * Exposes a component's ForeColor property as a Color value through the shared get/set property
 * adapter base. The base is given the property name and its change-event name as strings. Color
 * and ColorChanged only forward to the base's Value and ValueChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal class
        ForeColorAdapter<TComponent> : GetSetPropertyValueAdapterBase<TComponent, Color>, IForeColorAdapter
        where TComponent : class, IComponent, ISynchronizable, IExtensibleObject<TComponent>
    {
        /// <summary>
        /// This is a plain string handed to the base, so it has to match the event's name on
        /// TComponent, and the compiler does not check it.
        /// </summary>
        protected override string ChangedEventName
        {
            get { return "ForeColorChanged"; }
        }

        protected override string PropertyName
        {
            get { return "ForeColor"; }
        }

        public event EventHandler<ValueChangedEventArgs<Color>> ColorChanged
        {
            add { ValueChanged += value; }
            remove { ValueChanged -= value; }
        }

        public Color Color
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
