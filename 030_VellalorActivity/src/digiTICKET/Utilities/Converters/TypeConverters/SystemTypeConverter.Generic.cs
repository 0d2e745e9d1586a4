/*
 * Gives static, typed access to the TypeConverter for T. The converter is fetched once for each
 * closed generic type from the non-generic SystemTypeConverter and kept in a static field. Most
 * members forward to that converter and cast any object result to T. When the types are not
 * assignable, ConvertFrom and ConvertTo go through text: one converter renders the value as a
 * string and the other parses it. The Try methods pass the cached converter to the non-generic
 * helper.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters
{
	public static class SystemTypeConverter<T>
	{
		/// <summary>
		/// Each closed type resolves its converter separately; SystemTypeConverter&lt;int&gt; and
		/// SystemTypeConverter&lt;decimal&gt; hold different instances.
		/// </summary>
		public static TypeConverter Default
		{
			get { return _Default; }
		}

		/// <summary>
		/// Returns true when sourceType can be assigned to T, or when any default converter exists
		/// for sourceType, because ConvertFrom converts through that converter's text. The
		/// converter found here is discarded.
		/// </summary>
		public static bool CanConvertFrom(Type sourceType)
		{
			if (typeof (T).IsAssignableFrom(sourceType))
			{
				return true;
			}
			else
			{
				TypeConverter converter;
				if (SystemTypeConverter.TryGetDefault(sourceType, out converter))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		/// <summary>
		/// The context is not used.
		/// </summary>
		public static bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return CanConvertFrom(sourceType);
		}

		/// <summary>
		/// Mirrors CanConvertFrom: true when T can be assigned to destinationType, or when a
		/// default converter exists for it. A null type throws here.
		/// </summary>
		public static bool CanConvertTo(Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}

			if (destinationType.IsAssignableFrom(typeof(T)))
			{
				return true;
			}
			else
			{
				TypeConverter converter;
				if (SystemTypeConverter.TryGetDefault(destinationType, out converter))
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		public static bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return CanConvertTo(destinationType);
		}

		public static T ConvertFrom(object value)
		{
			// Passes a null context and culture on to the converters.
			return ConvertFrom(null, null, value);
		}

		/// <summary>
		/// An assignable value is cast without conversion. Otherwise the source type's converter
		/// renders it as text, and T's converter parses that text; a null string becomes empty. For
		/// T decimal and an int 42, "42" is produced and then parsed to 42m, with the same culture
		/// used on both sides.
		/// </summary>
		public static T ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			else
			{
				T result;
				Type sourceType = value.GetType();
				if (typeof(T).IsAssignableFrom(sourceType))
				{
					result = (T)value;
				}
				else
				{
					TypeConverter converter = SystemTypeConverter.GetDefault(sourceType);
					result = ConvertFromString(context, culture, converter.ConvertToString(context, culture, value) ?? String.Empty);
				}
				return result;
			}
		}

		public static T ConvertFromInvariantString(string text)
		{
			// The cast throws if the converter returns something other than T.
			return (T)Default.ConvertFromInvariantString(text);
		}

		public static T ConvertFromInvariantString(ITypeDescriptorContext context, string text)
		{
			return (T)Default.ConvertFromInvariantString(context, text);
		}

		public static T ConvertFromString(string text)
		{
			return (T)Default.ConvertFromString(text);
		}

		public static T ConvertFromString(ITypeDescriptorContext context, string text)
		{
			return (T)Default.ConvertFromString(context, text);
		}

		public static T ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text)
		{
			return (T)Default.ConvertFromString(context, culture, text);
		}

		public static object ConvertTo(T value, Type destinationType)
		{
			return ConvertTo(null, null, value, destinationType);
		}

		/// <summary>
		/// The object result is cast, so TOut must match what the destination converter produces.
		/// </summary>
		public static TOut ConvertTo<TOut>(T value)
		{
			return (TOut)ConvertTo(value, typeof(TOut));
		}

		/// <summary>
		/// If destinationType can take a T, the value is returned unchanged; object, for example,
		/// returns the boxed value. Otherwise T's converter renders the value and the destination's
		/// converter parses it. For T int, 5 and destinationType string, this gives "5".
		/// </summary>
		public static object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, T value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			else
			{
				if (destinationType.IsAssignableFrom(typeof(T)))
				{
					return value;
				}
				else
				{
					TypeConverter converter = SystemTypeConverter.GetDefault(destinationType);
					return converter.ConvertFromString(context, culture, ConvertToString(context, culture, value) ?? String.Empty);
				}
			}
		}

		public static TOut ConvertTo<TOut>(ITypeDescriptorContext context, CultureInfo culture, T value)
		{
			return (TOut)ConvertTo(context, culture, value, typeof(TOut));
		}

		public static string ConvertToInvariantString(T value)
		{
			return Default.ConvertToInvariantString(value);
		}

		public static string ConvertToInvariantString(ITypeDescriptorContext context, T value)
		{
			return Default.ConvertToInvariantString(context, value);
		}

		public static string ConvertToString(T value)
		{
			return Default.ConvertToString(value);
		}

		public static string ConvertToString(ITypeDescriptorContext context, T value)
		{
			return Default.ConvertToString(context, value);
		}

		public static string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, T value)
		{
			return Default.ConvertToString(context, culture, value);
		}

		/// <summary>
		/// Hands the property values to T's converter and casts the new instance to T.
		/// </summary>
		public static T CreateInstance(IDictionary propertyValues)
		{
			return (T)Default.CreateInstance(propertyValues);
		}

		public static T CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
		{
			return (T)Default.CreateInstance(context, propertyValues);
		}

		public static bool GetCreateInstanceSupported()
		{
			return Default.GetCreateInstanceSupported();
		}

		public static bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return Default.GetCreateInstanceSupported(context);
		}

		public static PropertyDescriptorCollection GetProperties(T value)
		{
			return Default.GetProperties(value);
		}

		public static PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, T value)
		{
			return Default.GetProperties(context, value);
		}

		public static PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, T value, Attribute[] attributes)
		{
			return Default.GetProperties(context, value, attributes);
		}

		public static bool GetPropertiesSupported()
		{
			return Default.GetPropertiesSupported();
		}

		public static bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return Default.GetPropertiesSupported(context);
		}

		public static ICollection GetStandardValues()
		{
			return Default.GetStandardValues();
		}

		public static TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return Default.GetStandardValues(context);
		}

		public static bool GetStandardValuesExclusive()
		{
			return Default.GetStandardValuesExclusive();
		}

		public static bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return Default.GetStandardValuesExclusive(context);
		}

		public static bool GetStandardValuesSupported()
		{
			return Default.GetStandardValuesSupported();
		}

		public static bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return Default.GetStandardValuesSupported(context);
		}

		public static bool IsValid(T value)
		{
			return Default.IsValid(value);
		}

		public static bool IsValid(ITypeDescriptorContext context, T value)
		{
			return Default.IsValid(context, value);
		}

		/// <summary>
		/// Turns value into text through the non-generic helper using T's cached converter; every
		/// TryConvertToString overload ends here.
		/// </summary>
		public static bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, T value, out string result)
		{
			return SystemTypeConverter.TryConvertFrom(context, culture, value, _Default, out result);
		}

		public static bool TryConvertFromInvariantString(string text, out T result)
		{
			return TryConvertFromString(null, CultureInfo.InvariantCulture, text, out result);
		}

		public static bool TryConvertFromInvariantString(ITypeDescriptorContext context, string text, out T result)
		{
			return TryConvertFromString(context, CultureInfo.InvariantCulture, text, out result);
		}

		/// <summary>
		/// Passes null for both context and culture, while the overload that takes a context passes
		/// CurrentCulture.
		/// </summary>
		public static bool TryConvertFromString(string text, out T result)
		{
			return TryConvertFromString(null, null, text, out result);
		}

		public static bool TryConvertFromString(ITypeDescriptorContext context, string text, out T result)
		{
			return TryConvertFromString(context, CultureInfo.CurrentCulture, text, out result);
		}

		/// <summary>
		/// Parsing text into T goes through TryConvertTo, so every TryConvertFromString and
		/// TryConvertFromInvariantString overload ends in the helper with T's converter.
		/// </summary>
		public static bool TryConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text, out T result)
		{
			return TryConvertTo(context, culture, text, out result);
		}

		/// <summary>
		/// This overload gives the helper no context or culture.
		/// </summary>
		public static bool TryConvertTo(string value, out T result)
		{
			return SystemTypeConverter.TryConvertTo(value, _Default, out result);
		}

		public static bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out T result)
		{
			return SystemTypeConverter.TryConvertTo(context, culture, value, _Default, out result);
		}

		public static bool TryConvertToInvariantString(T value, out string result)
		{
			return TryConvertToString(null, CultureInfo.InvariantCulture, value, out result);
		}

		public static bool TryConvertToInvariantString(ITypeDescriptorContext context, T value, out string result)
		{
			return TryConvertToString(context, CultureInfo.InvariantCulture, value, out result);
		}

		/// <summary>
		/// Uses CurrentCulture with no context, unlike TryConvertFromString(string, out T), which
		/// passes a null culture.
		/// </summary>
		public static bool TryConvertToString(T value, out string result)
		{
			return TryConvertToString(null, CultureInfo.CurrentCulture, value, out result);
		}

		public static bool TryConvertToString(ITypeDescriptorContext context, T value, out string result)
		{
			return TryConvertToString(context, CultureInfo.CurrentCulture, value, out result);
		}

		public static bool TryConvertToString(ITypeDescriptorContext context, CultureInfo culture, T value, out string result)
		{
			return TryConvertFrom(context, culture, value, out result);
		}

		/// <summary>
		/// Looks the converter up again instead of returning the cached field, and reports whether
		/// one exists.
		/// </summary>
		public static bool TryGetDefault(out TypeConverter result)
		{
			return SystemTypeConverter.TryGetDefault(typeof(T), out result);
		}

		/// <summary>
		/// Set when the closed type is first used, and every forwarding member above reads it.
		/// </summary>
		private static TypeConverter _Default = SystemTypeConverter.GetDefault(typeof(T));
	}
}
