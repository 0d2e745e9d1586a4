/*
 * Describes one mapped column of a data object by pairing a reflected property with its
 * ColumnAttribute and ordinal. Derived classes supply value access, comparison and Xsql null
 * handling. This base derives the column name, equality and display text from the property. It
 * reads the AmbientValueAttribute and the default TypeConverter lazily on first use and keeps each
 * in private fields, so later reads skip the reflection.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
	abstract class ColumnPropertyBase : IColumnProperty
	{
		#region Private Fields

		private Object _AmbientValue;
		/// <summary>
		/// Set once GetHasAmbientValue has run. A separate flag is needed because a null
		/// _AmbientValue is a legitimate result and so cannot mean "not yet read".
		/// </summary>
		private Boolean _GotHasAmbientValue;
		private Boolean _HasAmbientValue;
		private TypeConverter _TypeConverter;

		#endregion

		#region Public Abstract Properties

		public abstract ColumnPropertyType ColumnPropertyType { get; }
		public abstract IEqualityComparer Comparer { get; }
		public abstract Type DeclaringType { get; }
		public abstract Boolean IsXsqlNullSupported { get; }
		public abstract Object XsqlNull { get; }

		#endregion

		#region Public Abstract Methods

		public abstract Object GetValue([CanBeNull] Object owner);
		public abstract Boolean IsNullOrEmpty([CanBeNull] Object value);
		public abstract Boolean IsXsqlNull([CanBeNull] Object value);
		public abstract void SetValue([CanBeNull] Object owner, [CanBeNull] Object value);

		#endregion

		#region Protected Fields

		/// <summary>
		/// Set in the constructor from a LocalizableAttribute on the property; it drives the _en
		/// suffix in Name.
		/// </summary>
		protected Boolean IsLocalizable { get; set; }

		#endregion

		#region Internal Constructors

		internal ColumnPropertyBase(Int32 ordinal, [NotNull] PropertyInfo property, [NotNull] ColumnAttribute column)
		{
			if (property == null)
				throw new ArgumentNullException("property");
			if (column == null)
				throw new ArgumentNullException("column");

			Ordinal = ordinal;
			Property = property;
			ColumnAttribute = column;
			IsLocalizable = property.HasCustomAttribute<LocalizableAttribute>();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// When the property carries no AmbientValueAttribute, reading this throws
		/// InvalidOperationException, so callers check HasAmbientValue first.
		/// </summary>
		public Object AmbientValue
		{
			get
			{
				EnsureAmbientValue();
				EnsureHasAmbientValue();
				return _AmbientValue;
			}
		}

		public Boolean ChangeTrackingIgnored
		{
			get { return ColumnAttribute.ChangeTrackingIgnored; }
		}

		public ColumnAttribute ColumnAttribute { get; private set; }

		/// <summary>
		/// Resolved through SystemTypeConverter.GetDefault for the property type and reused once it
		/// is non-null.
		/// </summary>
		public TypeConverter TypeConverter
		{
			get
			{
				EnsureTypeConverter();
				return _TypeConverter;
			}
		}

		public Boolean HasAmbientValue
		{
			get
			{
				EnsureAmbientValue();
				return _HasAmbientValue;
			}
		}

		public Boolean IsCircularReference
		{
			get { return ColumnAttribute.IsCircularReference; }
		}

		public Boolean IsClientOnly
		{
			get { return ColumnAttribute is ClientOnlyColumnAttribute; }
		}

		public virtual String Name
		{
			// Localizable properties map to a column with an _en suffix, so a localizable property
			// Description reads, prints and compares as Description_en.
			get { return IsLocalizable ? Property.Name + "_en" : Property.Name; }
		}

		public Int32 Ordinal { get; private set; }

		public PropertyInfo Property { get; private set; }

		public Type Type
		{
			get { return Property.PropertyType; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Replaces the Xsql null marker with the property type's default from GetDefaultValue. Any
		/// other value passes through unchanged, as does every value when Xsql null is unsupported.
		/// </summary>
		public Object GetActualValue([CanBeNull] Object value)
		{
			return (IsXsqlNullSupported && IsXsqlNull(value)) ? Property.PropertyType.GetDefaultValue() : value;
		}

		/// <summary>
		/// Equal when Name, declaring type and property type all match; Ordinal and the column
		/// attribute are not compared.
		/// </summary>
		public virtual Boolean Equals(IColumnProperty other)
		{
			Boolean result;
			if (ReferenceEquals(this, other))
				result = true;
			else if (other == null)
				result = false;
			else
				result = Name == other.Name && DeclaringType == other.DeclaringType && Type == other.Type;
			return result;
		}

		#endregion

		#region Private Methods

		private void EnsureAmbientValue()
		{
			if (!_GotHasAmbientValue)
			{
				_HasAmbientValue = GetHasAmbientValue(out _AmbientValue);
				_GotHasAmbientValue = true;
			}
		}

		private void EnsureTypeConverter()
		{
			if (_TypeConverter == null)
				_TypeConverter = SystemTypeConverter.GetDefault(Type);
		}

		private void EnsureHasAmbientValue()
		{
			if (!HasAmbientValue)
				throw new InvalidOperationException("Property does not have ambient value");
		}

		private Boolean GetHasAmbientValue(out Object value)
		{
			// Because inherit is false, only attributes declared directly on the property count,
			// and the first match wins.
			var ambientValueAttribute = Attribute.GetCustomAttributes(Property, typeof(AmbientValueAttribute), false).Cast<AmbientValueAttribute>().FirstOrDefault();
			if (ambientValueAttribute != null)
				value = ambientValueAttribute.Value;
			else
				value = null;
			return ambientValueAttribute != null;
		}
		#endregion

		public override String ToString()
		{
			// Invariant culture keeps the text stable, giving for example UserProperty.Value.
			return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", DeclaringType.Name, Name);
		}

		/// <summary>
		/// Here the caller chooses whether inherited attributes count. When none is found, result
		/// is null and false is returned.
		/// </summary>
		public Boolean TryGetCustomAttribute<TAttribute>(Boolean inherit, out TAttribute result)
			where TAttribute : Attribute
		{
			result = Attribute.GetCustomAttributes(Property, typeof(TAttribute), inherit).Cast<TAttribute>().FirstOrDefault();
			return result != null;
		}

		/// <summary>
		/// These helpers let derived classes read parts of another column property, and each throws
		/// ArgumentNullException on a null argument.
		/// </summary>
		protected static ColumnAttribute GetColumnAttribute([NotNull] IColumnProperty value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			return value.ColumnAttribute;
		}

		protected static PropertyInfo GetProperty([NotNull] IColumnProperty value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			return value.Property;
		}

		protected static Type GetPropertyType([NotNull] PropertyInfo value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			return value.PropertyType;
		}
	}
}
