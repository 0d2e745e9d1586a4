/*
 * Keeps a string Value in step with a Windows Forms control's input value in both directions.
 * Subclasses supply how to read, write and watch the component. This class keeps the last known
 * value in _Value and writes it into each newly attached component. It hooks the component's
 * change notification only while ValueChanged has subscribers. Two flags break the loop in which a
 * component change sets Value, which would otherwise write the same text back into the component.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements.Adapters {
    /// <summary>
    /// Provides an adapter which adapts the value of the input component associated with the control as string.
    /// </summary>
    abstract class ValueAsStringAdapter<TComponent> : ProxyBehavior<TComponent>, IValueAsStringAdapter, INotifyValueChanged<string>
        where TComponent : Control {
        /// <summary>
        /// True while a component-raised change is being copied into Value, so SetComponentValue
        /// skips writing it back.
        /// </summary>
        private bool _ComponentValueChanged;
        /// <summary>
        /// True while a value is being written into the component, so the change event that write
        /// raises is not read back into Value.
        /// </summary>
        private bool _SettingComponentValue;
        private EventHandler<ValueChangedEventArgs<string>> _ValueChanged;
        /// <summary>
        /// Starts empty rather than null, so an adapter that was never set reports an empty string
        /// and a newly attached component receives empty text.
        /// </summary>
        private string _Value = string.Empty;

        protected ValueAsStringAdapter() {
        }

        #region Implementation of IInputElement

        /// <summary>
        /// Adds the event handler for changes in the input value of <paramref name="component"/>.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="handler">The event handler.</param>
        protected abstract void ValueChangedHandlerAdd(TComponent component, EventHandler handler);

        /// <summary>
        /// Removes the event handler for changes in the input value of <paramref name="component"/>.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="handler">The event handler to be removed.</param>
        protected abstract void ValueChangedHandlerRemove(TComponent component, EventHandler handler);

        /// <summary>
        /// Gets the value of <paramref name="component"/>.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>The value of the input component.</returns>
        protected abstract string ValueGet(TComponent component);

        /// <summary>
        /// Sets the value of <paramref name="component"/> to <paramref name="value"/>.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="value">The value to be set.</param>
        protected abstract void ValueSet(TComponent component, string value);
        #endregion

        #region Implementation of IValueAsStringProvider
        public event EventHandler<ValueChangedEventArgs<string>> ValueChanged {
            add {
                // Only the first subscriber hooks the component, and only when a component is
                // attached; OnComponentChanged hooks any later component if subscribers exist
                // then.
                bool addValueChangedComponentHandler = _ValueChanged == null;
                _ValueChanged += value;
                if(addValueChangedComponentHandler && _ValueChanged != null) {
                    if(AssociatedObject != null) {
                        ValueChangedHandlerAdd(Component, OnValueChanged);
                    }
                }
            }
            remove {
                // The component is unhooked only when this removal empties a subscriber list that
                // was non-empty before it.
                bool removeValueChangedComponentHandler = _ValueChanged == null;
                _ValueChanged -= value;
                if(!removeValueChangedComponentHandler && _ValueChanged == null) {
                    if(AssociatedObject != null) {
                        ValueChangedHandlerRemove(Component, OnValueChanged);
                    }
                }
            }
        }

        public string Value {
            get {
                return _Value;
            }
            set {
                // Setting an equal string does nothing. A real change always updates _Value, but
                // writes to the component and raises ValueChanged only while a component is
                // attached.
                if(_Value != value) {
                    _Value = value;
                    OnValueChanged(value);
                }
            }
        }
        #endregion

        #region Implementation

        private void CheckValueSet(TComponent component, string value) {
            // Writes only if the value still equals _Value when the proxied call runs, so a value
            // replaced in the meantime is not pushed into the component.
            if(value == _Value) {
                ValueSet(component, _Value);
            }
        }

        protected override void OnComponentChanged(TComponent oldValue, TComponent newValue) {
            base.OnComponentChanged(oldValue, newValue);
            if(oldValue != null) {
                if(_ValueChanged != null) {
                    ValueChangedHandlerRemove(oldValue, OnValueChanged);
                }
            }
            if(newValue != null) {
                // The new component receives the adapter's current value before its change handler
                // is attached, so this write raises no ValueChanged.
                SetComponentValue(newValue, _Value);
                if(_ValueChanged != null) {
                    ValueChangedHandlerAdd(newValue, OnValueChanged);
                }
            }
        }

        private void OnValueChanged(object sender, EventArgs e) {
            if(_ComponentValueChanged == false && _SettingComponentValue == false) {
                _ComponentValueChanged = true;
                try {
                    // Reading the component into Value triggers OnValueChanged(string). There
                    // SetComponentValue sees _ComponentValueChanged and skips the write-back,
                    // while subscribers still receive ValueChanged.
                    Value = ValueGet((TComponent)sender);
                } finally {
                    _ComponentValueChanged = false;
                }
            }
        }

        private void OnValueChanged(string value) {
            TComponent component = Component;
            if(component != null) {
                SetComponentValue(component, value);
                EventHandler<ValueChangedEventArgs<string>> valueChanged = _ValueChanged;
                if(valueChanged != null) {
                    valueChanged(this, new ValueChangedEventArgs<string>(value));
                }
            }
        }

        private void SetComponentValue(TComponent component, string value) {
            if(_ComponentValueChanged == false && _SettingComponentValue == false) {
                _SettingComponentValue = true;
                try {
                    // The write goes through the component's extensible proxy with InvokeSync
                    // rather than setting the component directly.
                    ExtensibleProxyManager.GetOrAddProxy(component).InvokeSync((Action<TComponent, string>)CheckValueSet, component, value);
                } finally {
                    _SettingComponentValue = false;
                }
            }
        }
        #endregion
    }
}
