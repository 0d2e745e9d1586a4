/*
 * A type converter that lets a property grid expand a value of one object type into its
 * sub-properties and show it as a string. Conversion in either direction is accepted only for
 * types assignable to ObjectType, plus conversion to string, and the value is passed back
 * unchanged; strings are never parsed back into objects. The generic subclass fixes ObjectType to
 * T and sends string formatting to a typed abstract GetString.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace Vellalor.digiTICKET.Controls.PropertyGridEx
{
    public class CustomExpandableObjectConverter : ExpandableObjectConverter
    {
        #region Properties
        protected Type ObjectType { get; private set; }
        #endregion

        #region Constructors
        public CustomExpandableObjectConverter(Type objectType)
        {
            this.ObjectType = objectType;
        }
        #endregion

        #region Methods
        protected virtual string GetString(object value)
        {
            return (value != null) ? value.ToString() : null;
        }
        #endregion

        #region TypeConverters
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // String input is refused unless ObjectType itself is assignable from string.
            return this.ObjectType.IsAssignableFrom(sourceType);
        }
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            return destinationType.Equals(typeof(string)) || this.ObjectType.IsAssignableFrom(destinationType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // A null or non-assignable value throws instead of returning null.
            if (value == null || !this.CanConvertFrom(context, value.GetType()))
            {
                throw new InvalidOperationException("Cannot convert value");
            }

            // Currently doesn't support string to object conversion.

            return value;
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (destinationType.Equals(typeof(string)))
            {
                // A null value becomes an empty string, so GetString is only ever called with a
                // non-null value.
                return (value != null) ? this.GetString(value) : string.Empty;
            }
            else if (this.ObjectType.IsAssignableFrom(destinationType))
            {
                return value;
            }
            else
            {
                throw new InvalidOperationException("Cannot convert value");
            }
        }
        /// <summary>
        /// Returning true tells the grid to offer the expand box and list the value's properties.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        #endregion
    }

    public abstract class CustomExpandableObjectConverter<T> : CustomExpandableObjectConverter
        where T : class
    {
        #region Constructors
        protected CustomExpandableObjectConverter() : base(typeof(T))
        {
        }
        #endregion

        #region Methods
        protected override string GetString(object value)
        {
            // A value that is not a T makes the cast yield null, and that throws
            // InvalidOperationException.
            var type = value as T;

            if (type == null)
            {
                throw new InvalidOperationException("Invalid object type");
            }

            // The argument is typed T here, so overload resolution picks the abstract GetString(T)
            // and this call does not recurse.
            return this.GetString(type);
        }
        protected abstract string GetString(T value);
        #endregion
    }
}
