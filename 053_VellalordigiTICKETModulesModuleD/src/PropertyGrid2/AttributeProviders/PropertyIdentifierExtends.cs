/*
 * Tests whether two property identifiers refer to matching properties, and reads default
 * attributes for a property. A null type or an empty name on either side counts as a wildcard.
 * AppliesTo accepts owner and property types related by inheritance in either direction, while
 * AppliesToStrict needs identical types. Both compare names without regard to case.
 */
using System;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2.AttributeProviders
{
	public static class PropertyIdentifierExtends
	{
		public static bool AppliesTo([NotNull] this IPropertyIdentifier source, [NotNull] IPropertyIdentifier value)
		{
			if (source == null) { throw new ArgumentNullException("source"); }
			if (value == null) { throw new ArgumentNullException("value"); }
			return AppliesTo(source.OwnerType, value.OwnerType)
				&& AppliesTo(source.PropertyName, value.PropertyName)
				&& AppliesTo(source.PropertyType, value.PropertyType);
		}

		private static bool AppliesTo(Type type1, Type type2)
		{
			// Types match if either is assignable to the other, so a source owner of Button
			// matches a value owner of Control and also the reverse.
			return (type1 == null || type2 == null || type2.IsAssignableFrom(type1))
				|| type1.IsAssignableFrom(type2);
		}

		private static bool AppliesTo(string propertyName1, string propertyName2)
		{
			// A null or empty name matches any name, and otherwise "Name" matches "name".
			return (string.IsNullOrEmpty(propertyName1) || string.IsNullOrEmpty(propertyName2))
				|| string.Equals(propertyName1, propertyName2, StringComparison.OrdinalIgnoreCase);
		}

		public static bool AppliesToStrict([NotNull] this IPropertyIdentifier source, [NotNull] IPropertyIdentifier value)
		{
			if (source == null) { throw new ArgumentNullException("source"); }
			if (value == null) { throw new ArgumentNullException("value"); }
			return AppliesToStrict(source.OwnerType, value.OwnerType)
				&& AppliesTo(source.PropertyName, value.PropertyName)
				&& AppliesToStrict(source.PropertyType, value.PropertyType);
		}

		/// <summary>
		/// Exact equality, so the Button and Control pair that passes the loose check fails here.
		/// </summary>
		private static bool AppliesToStrict(Type type1, Type type2)
		{ return (type1 == null || type2 == null) || type1 == type2; }

		public static AttributeCollection GetDefaultAttributes([NotNull] this IPropertyIdentifier source, object value)
		{
			if (source == null) { throw new ArgumentNullException("source"); }
			// The runtime type of the value comes first, so attributes on a derived type are
			// found. A null value falls back to the declared PropertyType, and if that is null too
			// an empty collection is returned.
			var type = value != null ? value.GetType() : source.PropertyType;
			return type != null ? new AttributeCollection(type.GetCustomAttributes<Attribute>(true)) : new AttributeCollection();
		}
	}
}
