/*
 * Adds a current value and a default value to a layout, with a ValueChanged event and
 * property-change notifications. Changing the default also moves the current value when it is
 * still the old default object, so a value that was never set separately follows its default. Only
 * DefaultValue is persisted: Value is neither written nor read.
 */
using System.ServiceModel;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface
{
    public abstract class ValuedLayout : Layout, IValuedLayout
    {
        private const string DEFAULT_VALUE = "DefaultValue";
        private const string VALUE = "Value";

        private object _DefaultValue;
        private object _Value;

        /// <summary>
        /// A separate extension collection typed to IValuedLayout that hides Layout.Extensions.
        /// Which collection a caller gets depends on the static type used, and Layout.WriteXml
        /// writes only Layout's.
        /// </summary>
        private IExtensionCollection<IValuedLayout> _Extensions;

        public IExtensionCollection<IValuedLayout> Extensions
        {
            get
            {
                if (_Extensions == null)
                {
                    _Extensions = new ExtensionCollection<IValuedLayout>(this);
                }
                return _Extensions;
            }
        }

        public event System.EventHandler<ValueChangedEventArgs> ValueChanged;

        public object DefaultValue
        {
            get
            {
                return _DefaultValue;
            }
            set
            {
                // This is a reference comparison. OnDefaultValueChanged runs before the
                // "DefaultValue" notification, so any Value notifications come first.
                if (_DefaultValue != value)
                {
                    var oldValue = _DefaultValue;
                    _DefaultValue = value;
                    OnDefaultValueChanged(oldValue, value);
                    OnPropertyChanged(DEFAULT_VALUE);
                }
            }
        }

        public object Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // ValueChanged is raised before the "Value" property-change notification.
                if (_Value != value)
                {
                    _Value = value;
                    OnValueChanged(value);
                    OnPropertyChanged(VALUE);
                }
            }
        }

        protected virtual void OnDefaultValueChanged(object oldValue, object newValue)
        {
            // Reference comparison. Example: with value and default both null, setting the default
            // to A sets Value to A, and a later default B moves Value to B as well. This does not
            // happen if Value was assigned another object in between, even an equal one.
            if (Value == oldValue)
            {
                Value = newValue;
            }
        }

        protected virtual void OnValueChanged(object value)
        {
            // Copying to a local keeps the handler from becoming null between the check and the
            // call.
            var handler = ValueChanged;
            if (handler != null)
            {
                handler(this, new ValueChangedEventArgs(value));
            }
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case DEFAULT_VALUE:
                    DefaultValue = reader.ReadElementContentAs<object>(ContentMayBeSerializedTypeConverter.Default);
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            // DefaultValue is written before all inherited elements, and Value is never written.
            writer.AddItem(DEFAULT_VALUE, DefaultValue, ContentMayBeSerializedTypeConverter.Default);
            base.WriteXml(writer);
        }
    }
}
