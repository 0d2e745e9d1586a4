namespace System.ComponentModel {
    using System;
    using System.Globalization;

    /// <include file='doc\ArrayConverter.uex' path='docs/doc[@for="ArrayConverter"]/*' />
    /// <devdoc>
    ///      This is a class designed to handle type conversion of arrays.
    ///      This inherits from the collection converter and provides all 
    ///      of the sub-property support that collection converter provides,
    ///      but allows for a specified array type, which is the data type 
    ///      that will be converted to / from.
    /// </devdoc>
    public class ArrayConverter : CollectionConverter {
        /// <include file='doc\ArrayConverter.uex' path='docs/doc[@for="ArrayConverter.ConvertTo"]/*' />
        /// <devdoc>
        ///      Converts the given value object to the specified type, using the arguments.
        /// </devdoc>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == null) {
                throw new ArgumentNullException("destinationType");
            }

            // An array becomes "ArrayConverterText" followed by its runtime type name, e.g. an
            // int[] gives "ArrayConverterTextInt32[]". All other cases go to the base converter.
            if (destinationType == typeof(string) && (value is Array)) {
                return string.Format("ArrayConverterText{0}", value.GetType().Name);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <include file='doc\ArrayConverter.uex' path='docs/doc[@for="ArrayConverter.GetProperties"]/*' />
        /// <devdoc>
        ///     Retrieves the set of properties for this type, one for each
        ///     element of the array.
        /// </devdoc>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            PropertyDescriptor[] props = null;

            // value must be non-null because GetType is called on it directly.
            if (value.GetType().IsArray) {
                // Only dimension 0 is used. Each index gets one descriptor, named "[0]", "[1]" and
                // so on.
                int arraySize = ((Array)value).GetLength(0);
                props = new PropertyDescriptor[arraySize];

                Type arrayType = value.GetType();
                Type elementType = arrayType.GetElementType();

                for (int i = 0; i < arraySize; i++) {
                    props[i] = new ArrayPropertyDescriptor(arrayType, elementType, i);
                }
            }
            return new PropertyDescriptorCollection(props);
        }

        /// <include file='doc\ArrayConverter.uex' path='docs/doc[@for="ArrayConverter.GetPropertiesSupported"]/*' />
        /// <devdoc>
        ///     Determines if this object supports properties.  Arrays always do.
        /// </devdoc>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
            return true;
        }

        /// <include file='doc\ArrayConverter.uex' path='docs/doc[@for="ArrayConverter.ArrayPropertyDescriptor"]/*' />
        /// <devdoc>
        ///      This is a property descriptor wrapper class for property descriptors returned by this converter.
        /// </devdoc>
        private class ArrayPropertyDescriptor : TypeConverterCF.SimplePropertyDescriptor {

            int                 _Index;

            /// <summary>
            /// The property name is the index in brackets, e.g. index 3 is named "[3]".
            /// </summary>
            public ArrayPropertyDescriptor(Type arrayType, Type elementType, int index) : base(arrayType, "[" + index + "]", elementType, null) {
                this._Index     = index;
            }

            public override object GetValue(object instance) {
                if (instance is Array) {
                    Array array     = (Array)instance;
                    // On a shorter array or a non-array instance the getter returns null instead
                    // of throwing.
                    if (array.GetLength(0) > _Index) {
                        return array.GetValue(_Index);
                    }
                }
                return null;
            }

            public override void SetValue(object instance, object value) {
                if (instance is Array) {
                    Array array     = (Array)instance;
                    if (array.GetLength(0) > _Index) {
                        array.SetValue(value, _Index);
                    }
                    // Change listeners are notified for any array instance, whether or not the
                    // index was in range.
                    OnValueChanged(instance, EventArgs.Empty);
                }
            }
        }
    }
}
