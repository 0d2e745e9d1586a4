using System;
using System.Globalization;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders
{
    /// <summary>
    /// Represents a basic implementation of the <see cref="IPropertyIdentifier"/> interface. 
    /// </summary>
    /// <remarks>Intended usage: compound key in a dictionary.</remarks>
    public class PropertyIdentifier : IPropertyIdentifier
    {
        
        private Type _ownerType;
        private string _propertyName;
        private Type _propertyType;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyIdentifier"/> class.
        /// </summary>
        /// <param name="ownerType">Type of the owner.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyType">Type of the property.</param>
        public PropertyIdentifier(Type ownerType, string propertyName, Type propertyType)
        {
            OwnerType = ownerType;
            PropertyName = propertyName;
            PropertyType = propertyType;
        }

        /// <summary>
        /// Gets the type of the owner.
        /// </summary>
        /// <value>The type of the owner.</value>
        public Type OwnerType
        {
            get { return _ownerType; }
            private set { _ownerType = value; }
        }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName
        {
            get { return _propertyName; }
            private set { _propertyName = value; }
        }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        /// <value>The type of the property.</value>
        public Type PropertyType
        {
            get { return _propertyType; }
            private set { _propertyType = value; }
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Accepts any IPropertyIdentifier implementation, not only this class.
            return obj is IPropertyIdentifier && Equals((IPropertyIdentifier)obj);
        }

        /// <summary>
        /// Determines whether the specified <paramref name="other"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <paramref name="other"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(IPropertyIdentifier other)
        {
            if (object.ReferenceEquals(null, other)) return false;
            if (object.ReferenceEquals(this, other)) return true;
            // Types compare by reference and names with case-sensitive ordinal ==. A null member
            // matches only null, so this is exact matching: All equals only another all-null
            // identifier and never acts as a wildcard here.
            return other.OwnerType == OwnerType && other.PropertyName == PropertyName && other.PropertyType == PropertyType;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Must stay consistent with Equals. Null members add 0, so All hashes to 0.
            // Multiplying by 397 before each XOR makes field order count, so swapping owner and
            // property type changes the hash. Overflow wraps under unchecked arithmetic.
            var result = OwnerType != null ? OwnerType.GetHashCode() : 0;
            result = (result*397) ^ (PropertyName != null ? PropertyName.GetHashCode() : 0);
            result = (result*397) ^ (PropertyType != null ? PropertyType.GetHashCode() : 0);
            return result;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        /// <remarks>Not to be used for persistence. Format may change in future versions</remarks>
        public override string ToString()
        {
            // Gives e.g. "(String)Customer.Name". Only Type.Name is used, so same-named types in
            // different namespaces print alike. A null part prints "[All]".
            return string.Format(CultureInfo.InvariantCulture, "({0}){1}.{2}",FormatName(PropertyType),FormatName(OwnerType),FormatName(PropertyName));
        }

        /// <summary>
        /// Represents a wildcard instance.
        /// </summary>
        /// <returns>A wildcard instance.</returns>
        /// <remarks>Can be usefull as a default value or in some lookup scenarios.</remarks>
        public static IPropertyIdentifier All
        {
            get
            {
                return _All;
            }
        }

        private static string FormatName(string propertyName)
        {
            // Empty and null names both print "[All]", although Equals tells them apart.
            return (string.IsNullOrEmpty(propertyName))?@"[All]":propertyName;
        }

        private static string FormatName(Type type)
        {
            return type != null ? type.Name : @"[All]";
        }

        /// <summary>
        /// One shared instance with all members null. Its private setters keep it from being
        /// changed.
        /// </summary>
        private static IPropertyIdentifier _All = new PropertyIdentifier(null, null,null);
    }
}
