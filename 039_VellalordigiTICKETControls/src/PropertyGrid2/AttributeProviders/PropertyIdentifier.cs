/*
 * An immutable key that names a property by owner type, name and value type, with value equality
 * and a readable form. Equals accepts any IPropertyIdentifier and compares all three members
 * exactly. GetHashCode mixes the same three, so instances can serve as dictionary keys. A shared
 * All instance holds null in every slot, which ToString prints as [All].
 */
using System;
using System.Globalization;
using Vellalor.digiTICKET.Controls.PropertyGrid2.AttributeProviders;

namespace Vellalor.digiTICKET.Controls.PropertyGrid2.AttributeProviders
{
    public class PropertyIdentifier : IPropertyIdentifier
    {
        private Type _OwnerType;

        private string _PropertyName;

        private Type _PropertyType;

        /// <summary>
        /// Null arguments are accepted. Each null member prints as [All] and hashes as 0.
        /// </summary>
        public PropertyIdentifier(Type ownerType, string propertyName, Type propertyType)
        {
            OwnerType = ownerType;
            PropertyName = propertyName;
            PropertyType = propertyType;
        }

        // Properties
        public Type OwnerType
        {
            get
            {
                return _OwnerType;
            }
            private set
            {
                _OwnerType = value;
            }
        }

        public string PropertyName
        {
            get
            {
                return _PropertyName;
            }
            private set
            {
                _PropertyName = value;
            }
        }

        public Type PropertyType
        {
            get
            {
                return _PropertyType;
            }
            private set
            {
                _PropertyType = value;
            }
        }

        // Methods
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Any implementation of the interface can compare equal, not only PropertyIdentifier.
            if (!(obj is IPropertyIdentifier))
            {
                return false;
            }
            return Equals((IPropertyIdentifier) obj);
        }

        public bool Equals(IPropertyIdentifier other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Type == compares the types and string == compares ordinally. Nulls are ordinary
            // values here, so All equals only an identifier whose three members are all null, and
            // an empty name does not equal a null one.
            return other.OwnerType == OwnerType
                   && other.PropertyName == PropertyName
                   && other.PropertyType == PropertyType;
        }

        public override int GetHashCode()
        {
            // This uses a multiply-by-397-and-XOR mix, with null counted as 0. For All this gives
            // 0*397^0 = 0, then 0*397^0 = 0.
            int num = ((OwnerType != null) ? (OwnerType.GetHashCode()) : 0);
            num = (num * 397)
                  ^ ((PropertyName != null) ? (PropertyName.GetHashCode()) : 0);
            return (num * 397)
                   ^ ((PropertyType != null) ? (PropertyType.GetHashCode()) : 0);
        }

        public override string ToString()
        {
            // This produces (type)Owner.Name with short type names. For example, owner Form, name
            // Text and type string give (String)Form.Text, and All gives ([All])[All].[All].
            return string.Format(CultureInfo.InvariantCulture, "({0}){1}.{2}", new object[]
           {
               FormatName(PropertyType),
               FormatName(OwnerType),
               FormatName(PropertyName)
           });
        }

        // Properties
        public static IPropertyIdentifier All
        {
            get
            {
                return _All;
            }
        }

        // Methods
        private static string FormatName(string propertyName)
        {
            // Empty names print as [All], the same as null ones.
            if (!string.IsNullOrEmpty(propertyName))
            {
                return propertyName;
            }
            return "[All]";
        }

        private static string FormatName(Type type)
        {
            if (!(type != null))
            {
                return "[All]";
            }
            return type.Name;
        }

        private static IPropertyIdentifier _All = new PropertyIdentifier(null, null, null);
    }
}
