using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Resources;

namespace System.ComponentModel {
	using System;

	/// <devdoc>
	///     This is an attribute that allows the user to specify a type
	///     converter for an object.  If an object has an associated
	///     type converter, almost any environment can take advantage
	///     of this conversion information to allow the object to be
	///     converted to a string, modified, then re-converted into
	///     a live object.
	/// </devdoc>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class TypeConverterAttribute : Attribute {
        /// <devdoc>
        ///     Default is empty.
        /// </devdoc>
        public static readonly TypeConverterAttribute Default = new TypeConverterAttribute();

        private string converterTypeName;

		/// <devdoc>
		///     Creates a new type converter attribute pointing
		///     at the default type converter.
		/// </devdoc>
		public TypeConverterAttribute() {
			// Default is built here, so any attribute created without arguments equals Default.
			ConverterTypeName = string.Empty;
		}

		/// <devdoc>
		///     Creates a new type converter attribute.  The type
		///     name must be a fully qualified type name with an
		///     optional assembly name.  The type converter
		///     should also have a constructor that takes either
		///     a Type or no parameters.
		/// </devdoc>
		public TypeConverterAttribute(string typeName) {
			ConverterTypeName = typeName;
		}

		/// <value>
		///     The fully qualified type name of the type converter.
		/// </value>
		public string ConverterTypeName {
		    get {
		        return converterTypeName;
		    }
		    private set {
                converterTypeName = value;
            }
		}

		/// <devdoc>
		///     Creates a new type converter attribute from a type.
		/// </devdoc>
		public TypeConverterAttribute(Type type) {
			// A null type throws. The stored name is assembly-qualified, so it does not equal an
			// attribute built from a plain type name string.
			ConverterTypeName = type.AssemblyQualifiedName;
		}

		/// <devdoc>
		///     Checks equality on a TypeConverterAttribute.
		/// </devdoc>
		public override bool Equals(object obj) {
			if (!(obj is TypeConverterAttribute)) {
				return false;
			}

			// Equality is an exact, case-sensitive comparison of the converter type names.
			return ((TypeConverterAttribute)obj).ConverterTypeName == ConverterTypeName;
		}

		/// <devdoc>
		///     Returns the hashcode for this object.
		/// </devdoc>
		public override int GetHashCode() {
			// Throws when the name is null, which the string constructor allows.
			return ConverterTypeName.GetHashCode();
		}
    }
}
