/*
 * Holds attribute rules bound to one property identifier and tests other identifiers against it.
 * There are three tests: reference identity; a loose match, where a null or empty part matches
 * anything and two types match if either is assignable from the other; and a strict match that
 * demands identical types but still compares names loosely.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.PropertyGridEx.AttributeProviders
{
	/// <summary>
	/// A collection to bind attributes to an identifier.
	/// </summary>
	public sealed class AttributeRuleCollection : Collection<AttributeRule>
	{
		/// <summary>
		/// Both match tests read this without a null check, so they need a non-null identifier.
		/// </summary>
		private IPropertyIdentifier _PropertyIdentifier;

		#region ctor

		public AttributeRuleCollection(IPropertyIdentifier propertyIdentifier)
		{
			_PropertyIdentifier = propertyIdentifier;
		}

		#endregion ctor

		#region (internal) methods
		
		internal bool IsEqualTo(IPropertyIdentifier value)
		{
			return _PropertyIdentifier == value;
		}

		internal bool AppliesTo(IPropertyIdentifier value)
		{
			// Example: the rule's owner type is Control and the probed owner type is Button;
			// Control.IsAssignableFrom(Button) is true, so with a null rule name and a null rule
			// type this matches.
			return AppliesTo(value.OwnerType, _PropertyIdentifier.OwnerType) &&
				AppliesTo(value.PropertyName, _PropertyIdentifier.PropertyName) &&
				AppliesTo(value.PropertyType, _PropertyIdentifier.PropertyType);
		}

		/// <summary>
		/// Must match type and instance name exactly.
		/// </summary>
		/// <param name="value">The value to compare with.</param>
		internal bool AppliesToStrict(IPropertyIdentifier value)
		{
			return AppliesToStrict(value.OwnerType, _PropertyIdentifier.OwnerType) &&
				AppliesTo(value.PropertyName, _PropertyIdentifier.PropertyName) &&
				AppliesToStrict(value.PropertyType, _PropertyIdentifier.PropertyType);
		}

		#endregion (internal) methods

		#region (private) methods

		private static bool AppliesTo(string propertyName1, string propertyName2)
		{
			// Names compare ignoring case under the current culture.
			return (string.IsNullOrEmpty(propertyName1) || string.IsNullOrEmpty(propertyName2)
					|| string.Equals(propertyName1, propertyName2, StringComparison.CurrentCultureIgnoreCase));
		}

		private static bool AppliesTo(Type type1, Type type2)
		{
			// compare by which ever is not null evaluated by the highest generic type relationship
			if (type1 != null && type2 != null && (type1 == type2 || type2.IsAssignableFrom(type1) || type1.IsAssignableFrom(type2)))
				Debug.WriteLine(string.Format("{0} : {1}", type1.Name, type2.Name));
			// The check above only writes a debug trace; the result comes from here, and a null
			// type on either side matches anything.
			return type1 == null || type2 == null || type2.IsAssignableFrom(type1) || type1.IsAssignableFrom(type2);
		}

		private static bool AppliesToStrict(Type type1, Type type2)
		{
			return type1 == null || type2 == null || type1 == type2;
		}

		#endregion (private) methods
	}
}
