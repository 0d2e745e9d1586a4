using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.PropertyGrid2.AttributeProviders
{
    /// <summary>
    /// Decides whether one property identifier matches another by comparing owner type, property
    /// name and property type. A null type or an empty name acts as a wildcard. AppliesTo accepts
    /// types related by assignability, while AppliesToStrict requires equal types.
    /// GetDefaultAttributes collects the type-level attributes for a value or for the declared
    /// property type.
    /// </summary>
    public static class PropertyIdentifierExtends
    {
        public static bool AppliesTo([NotNull] this IPropertyIdentifier source, [NotNull] IPropertyIdentifier value)
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            if (value == null) { throw new ArgumentNullException("value"); }

            return
                AppliesTo(source.OwnerType, value.OwnerType) &&
                AppliesTo(source.PropertyName, value.PropertyName) &&
                AppliesTo(source.PropertyType, value.PropertyType);
        }

        private static bool AppliesTo(Type type1, Type type2)
        {
            // Assignability is checked in both directions, so Control and Button match whichever
            // side holds which.
            return (type1 == null) || (type2 == null) || type2.IsAssignableFrom(type1) || type1.IsAssignableFrom(type2);
        }

        private static bool AppliesTo(string propertyName1, string propertyName2)
        {
            // Names compare case-insensitively, so "text" matches "Text".
            return string.IsNullOrEmpty(propertyName1) || string.IsNullOrEmpty(propertyName2) || string.Equals(propertyName1, propertyName2, StringComparison.OrdinalIgnoreCase);
        }

        public static bool AppliesToStrict([NotNull] this IPropertyIdentifier source, [NotNull] IPropertyIdentifier value)
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            if (value == null) { throw new ArgumentNullException("value"); }

            return
                AppliesToStrict(source.OwnerType, value.OwnerType) &&
                AppliesTo(source.PropertyName, value.PropertyName) &&
                AppliesToStrict(source.PropertyType, value.PropertyType);
        }

        private static bool AppliesToStrict(Type type1, Type type2)
        {
            // Requires exactly the same type unless either side is null.
            return (type1 == null) || (type2 == null) || type1 == type2;
        }

        public static AttributeCollection GetDefaultAttributes([NotNull] this IPropertyIdentifier source, object value)
        {
            if (source == null) { throw new ArgumentNullException("source"); }

            // The runtime type of a non-null value is preferred over the declared property type.
            Type runtimeType = value != null ? value.GetType() : source.PropertyType;
            // Inherited attributes are included; with no type available, an empty collection is
            // returned.
            return runtimeType != null ? new AttributeCollection(runtimeType.GetCustomAttributes<Attribute>(true)) : new AttributeCollection(new Attribute[0]);
        }
    }
}
