/*
 * Keeps a reflected property value in step with an object that raises property-change
 * notifications. When the associated object is replaced, the handler moves from the old object to
 * the new one. When a notification names this value's property, the property is read again through
 * reflection and the new value is reported.
 */
using System.ComponentModel;
using System.ServiceModel;
using Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.Objects;

namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.NotifyPropertyChanged
{
    internal class CoercibleNotifyPropertyChangedValue<TSource> : CoercibleObjectValue<TSource>
        where TSource : INotifyPropertyChanged, IExtensibleObject<TSource>
    {
        public CoercibleNotifyPropertyChangedValue(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Unsubscribing the old object before subscribing the new one keeps at most one handler on
        /// each object for this instance. The base call then clears the cached property metadata.
        /// </summary>
        protected override void OnAssociatedObjectChanged(TSource oldValue, TSource newValue)
        {
            if (!object.Equals(oldValue, null))
            {
                ((INotifyPropertyChanged)oldValue).PropertyChanged -= OnPropertyChanged;
            }
            if (!object.Equals(newValue, null))
            {
                ((INotifyPropertyChanged)newValue).PropertyChanged += OnPropertyChanged;
            }
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A refresh happens only on an exact, case-sensitive match of the property name. A
            // null or empty PropertyName, which by convention means that all properties changed,
            // is ignored.
            if (Name.Equals(e.PropertyName))
            {
                OnValueChanged(ValueGet());
            }
        }
    }
}
