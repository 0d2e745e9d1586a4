/*
 * Provides expandable property-grid converters that pass objects of one fixed type through
 * unchanged in both directions and show them as text through an overridable GetString hook. The
 * generic subclass fixes that type to T and narrows the hook to a strongly typed overload.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2
{
	/// <summary>
	/// This CustomExpandableObjectConverter does not force a conversion from the
	/// type's 'ToString' method to a string value in the property grid when the
	/// value has been edited.  Any string value must be converted back to the
	/// correct object type or conversion will fail.
	/// </summary>
	public class CustomExpandableObjectConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// Set once by the constructor, and every assignability check in the converter goes through
		/// it.
		/// </summary>
		protected Type ObjectType
		{ get; private set; }

		public CustomExpandableObjectConverter(Type objectType)
		{ ObjectType = objectType; }

		protected virtual string GetString(object value)
		{ return value != null ? value.ToString() : null; }

		/// <summary>
		/// String input is refused unless ObjectType is assignable from string, so text typed into
		/// the grid is not parsed.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{ return ObjectType.IsAssignableFrom(sourceType); }

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == null)
			{ throw new ArgumentNullException("destinationType"); }

			return destinationType == typeof(string) || ObjectType.IsAssignableFrom(destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Null or an unassignable value throws, and an accepted value is returned as the same
			// object.
			if (value == null || !CanConvertFrom(context, value.GetType()))
			{ throw new InvalidOperationException("Cannot convert value"); }

			return value;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{ throw new ArgumentNullException("destinationType"); }

			// Null becomes an empty string without calling GetString, so overrides never receive
			// null from here.
			if (destinationType == typeof(string))
			{ return value != null ? GetString(value) : string.Empty; }

			// Identity conversion: no copy or cast, only the same reference.
			if (ObjectType.IsAssignableFrom(destinationType))
			{ return value; }

			throw new InvalidOperationException("Cannot convert value");
		}

		/// <summary>
		/// Returning true makes the grid offer child properties, which the
		/// ExpandableObjectConverter base supplies.
		/// </summary>
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{ return true; }
	}

	public abstract class CustomExpandableObjectConverter<T> : CustomExpandableObjectConverter
		where T:class
	{
		protected abstract string GetString(T value);

		protected CustomExpandableObjectConverter() : base(typeof(T))
		{}

		/// <summary>
		/// A value that is not a T throws instead of falling back to ToString.
		/// </summary>
		protected override string GetString(object value)
		{
			var stronglyTyped = value as T;
			if (stronglyTyped == null) { throw new InvalidOperationException("Invalid object type"); }

			return GetString(stronglyTyped);
		}
	}
}
