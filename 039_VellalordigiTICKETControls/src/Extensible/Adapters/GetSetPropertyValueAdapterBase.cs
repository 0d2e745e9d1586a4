/*
 * Reads and writes a named property of a component and subscribes to its change event, both found
 * by reflection on the component's runtime type. The static helpers start at the given type and
 * walk up through base types until GetEvent or GetProperty finds a match, and throw
 * InvalidOperationException if none does. The one-parameter adapter resolves and caches the
 * PropertyInfo each time the component changes, then uses it for every get and set. The
 * two-parameter adapter adds a typed Value and a ValueChanged event, and sets
 * IsListeningToValueChanged to whether that event has any subscribers.
 */
using System.ComponentModel;
using System.Reflection;

using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal static class GetSetPropertyValueAdapterBase
    {
        #region Public Methods

        #region GetTopmostEventInfo Methods

        /// <summary>
        /// A null componentType is not checked here: the loop stops at once and the method throws
        /// InvalidOperationException.
        /// </summary>
        public static EventInfo GetTopmostEventInfo(System.Type componentType, string name)
        {
            EventInfo eventInfo = null;

            // The loop body is empty because the condition does the work. The assignment stops the
            // walk at the first type that yields the event, and eventInfo is left null once
            // BaseType runs out.
            for (var type = componentType;
                 type != null && (eventInfo = type.GetEvent(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static)) == null;
                 type = type.BaseType)
            {
            }

            if (eventInfo == null)
            {
                throw new System.InvalidOperationException(string.Format("Unable to locate event '{0}'", name));
            }

            return eventInfo;
        }

        #endregion

        #region GetTopmostPropertyInfo Methods

        public static PropertyInfo GetTopmostPropertyInfo(System.Type componentType, string name)
        {
            if (componentType == null) throw new System.ArgumentNullException("componentType");

            PropertyInfo propertyInfo = null;

            for (var type = componentType;
                 type != null && (propertyInfo = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static)) == null;
                 type = type.BaseType)
            {
            }

            if (propertyInfo == null)
            {
                throw new System.InvalidOperationException(string.Format("Unable to locate property '{0}'", name));
            }

            return propertyInfo;
        }

        #endregion

        #endregion
    }

    internal abstract class GetSetPropertyValueAdapterBase<TComponent> : GetSetValueAdapterBase<TComponent>
        where TComponent : IComponent
    {
        #region private Fields

        private PropertyInfo _Property;

        #endregion

        #region Protected Properties

        /// <summary>
        /// A null or empty ChangedEventName means the component gives no change notification.
        /// </summary>
        protected override bool ComponentProvidesValueChanged
        {
            get
            {
                return !string.IsNullOrEmpty(ChangedEventName);
            }
        }

        protected abstract string ChangedEventName { get; }
        protected abstract string PropertyName { get; }

        #endregion

        #region Protected Methods

        protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
        {
            // Cleared first so that a null new component keeps no PropertyInfo from the previous
            // component's type.
            _Property = null;

            if (!Equals(newValue, default(TComponent)))
            {
                var newType = newValue.GetType();

                _Property = GetSetPropertyValueAdapterBase.GetTopmostPropertyInfo(newType, PropertyName);
            }

            // Runs after _Property is resolved, so the base handling of the change sees the new
            // property.
            base.OnComponentChanged(oldValue, newValue);
        }

        #region Other

        #region ValueChangedEventHandlerAdd Methods

        /// <summary>
        /// The event is looked up again on every call, on the given component's runtime type; an
        /// unknown ChangedEventName throws InvalidOperationException.
        /// </summary>
        protected sealed override void ValueChangedEventHandlerAdd(TComponent component, System.EventHandler handler)
        {
            GetSetPropertyValueAdapterBase.GetTopmostEventInfo(component.GetType(), ChangedEventName).AddEventHandler(component, handler);
        }

        #endregion

        #region ValueChangedEventHandlerRemove Methods

        protected sealed override void ValueChangedEventHandlerRemove(TComponent component, System.EventHandler handler)
        {
            GetSetPropertyValueAdapterBase.GetTopmostEventInfo(component.GetType(), ChangedEventName).RemoveEventHandler(component, handler);
        }

        #endregion

        #region ValueGet Methods

        /// <summary>
        /// Uses the PropertyInfo cached by OnComponentChanged; the null index arguments mean a
        /// non-indexed property.
        /// </summary>
        protected sealed override object ValueGet(TComponent component)
        {
            return _Property.GetValue(component, null);
        }

        #endregion

        #region ValueSet Methods

        /// <summary>
        /// The value is passed by ref but is not reassigned here.
        /// </summary>
        protected sealed override void ValueSet(TComponent component, ref object value)
        {
            _Property.SetValue(component, value, null);
        }

        #endregion
        #endregion
        #endregion
    }

    internal abstract class GetSetPropertyValueAdapterBase<TComponent, TValue> : GetSetPropertyValueAdapterBase<TComponent>, INotifyValueChanged<TValue>
        where TComponent : IComponent
    {
        #region private Fields

        private System.EventHandler<ValueChangedEventArgs<TValue>> _ValueChanged;
        #endregion

        #region Public Properties

        public TValue Value
        {
            get
            {
                // If TValue is a value type and the base value is null, this unboxing cast throws
                // NullReferenceException.
                return (TValue) base.Value;
            }
            set
            {
                base.Value = value;
            }
        }

        #endregion

        #region Public Events

        public event System.EventHandler<ValueChangedEventArgs<TValue>> ValueChanged
        {
            add
            {
                _ValueChanged += value;

                // Listening stays on only while at least one handler is attached, and is
                // recomputed on every add and remove.
                IsListeningToValueChanged = _ValueChanged != null;
            }
            remove
            {
                _ValueChanged -= value;

                IsListeningToValueChanged = _ValueChanged != null;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The sender must be the component, because it is cast to TComponent and the fresh value
        /// is read from it. The typed event fires only when it has subscribers, but the base
        /// handler always runs afterwards.
        /// </summary>
        protected sealed override void OnValueChanged(object sender, System.EventArgs e)
        {
            if (_ValueChanged != null)
            {
                var value = (TValue) ValueGet((TComponent) sender);

                _ValueChanged(this, new ValueChangedEventArgs<TValue>(value));
            }

            base.OnValueChanged(sender, e);
        }

        #region Other

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Drops all typed subscribers only on explicit disposal, not on finalization.
                _ValueChanged = null;
            }

            base.Dispose(disposing);
        }

        protected GetSetPropertyValueAdapterBase()
        {
        }

        #endregion

        #endregion
    }
}
