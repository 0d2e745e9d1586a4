/*
 * Exposes a component's CharacterCasing property through the generic get/set adapter base, which
 * is keyed by the property name string returned here. The typed CharacterCasing property and
 * CharacterCasingChanged event only forward to the base's Value and ValueChanged. Subscribers
 * therefore get ValueChangedEventArgs carrying CharacterCasing values.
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
    internal class CharacterCasingAdapter<TComponent> : GetSetPropertyValueAdapterBase<TComponent, CharacterCasing>, ICharacterCasingAdapter
        where TComponent : class, IComponent, ISynchronizable, IExtensibleObject<TComponent>
    {
        /// <summary>
        /// Unlike the Enabled adapter, no component change event name is supplied; the base is
        /// given null instead of an event name.
        /// </summary>
        protected override string ChangedEventName
        {
            get
            {
                return null;
            }
        }

        protected override string PropertyName
        {
            get
            {
                // Must match the component's public property name exactly, since the base receives
                // it only as a string.
                return @"CharacterCasing";
            }
        }

        public event EventHandler<ValueChangedEventArgs<CharacterCasing>> CharacterCasingChanged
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

        public CharacterCasing CharacterCasing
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
