/*
 * Lets code that holds a plain TypeConverter call conversion, property and standard-value members
 * through TypeConverterCF. Every public method is an extension on TypeConverter that first runs
 * the private AsTypeConverterCF cast and then passes its arguments unchanged to the member of the
 * same name on the result, returning whatever that member returns. No state is kept and the cast
 * is repeated on each call, so the methods can be called in any order. A converter that is not a
 * TypeConverterCF, or a null receiver, makes every method throw InvalidOperationException before
 * anything is forwarded.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Globalization;

/// <summary>
/// C# prefers an instance method over an extension method with the same signature, so each of these
/// extensions is reached only where TypeConverter itself offers no matching member for the call.
/// </summary>
public static class TypeConverterExtensions {
	/// <summary>
	/// The single checked conversion that every extension below depends on; changing its failure
	/// behaviour changes the failure behaviour of all of them at once.
	/// </summary>
	private static TypeConverterCF AsTypeConverterCF(this TypeConverter typeConverter) {
        TypeConverterCF extendedTypeConverter = typeConverter as TypeConverterCF;
		// The as operator yields null both for a converter of another type and for a null
		// receiver, so a null typeConverter ends up here as InvalidOperationException rather than
		// NullReferenceException.
		if (extendedTypeConverter == null) {
			throw new System.InvalidOperationException("TypeConverter must be assignable to TypeConverterCF");
		}
		return extendedTypeConverter;
    }
    /// <summary>
    /// The overloads come in pairs with and without an ITypeDescriptorContext; each is forwarded
    /// separately, so the choice of overload is decided by TypeConverterCF and not by this class.
    /// </summary>
    public static bool CanConvertFrom(this TypeConverter typeConverter, Type sourceType) {
        return typeConverter.AsTypeConverterCF().CanConvertFrom(sourceType);
    }
    public static bool CanConvertFrom(this TypeConverter typeConverter, ITypeDescriptorContext context, Type sourceType) {
        return typeConverter.AsTypeConverterCF().CanConvertFrom(context, sourceType);
    }
    public static bool CanConvertTo(this TypeConverter typeConverter, Type destinationType) {
        return typeConverter.AsTypeConverterCF().CanConvertTo(destinationType);
    }
    public static bool CanConvertTo(this TypeConverter typeConverter, ITypeDescriptorContext context, Type destinationType) {
        return typeConverter.AsTypeConverterCF().CanConvertTo(context, destinationType);
    }
    /// <summary>
    /// The result is returned as it comes back from TypeConverterCF; no type check or null handling
    /// is added here.
    /// </summary>
    public static object ConvertFrom(this TypeConverter typeConverter, object value) {
        return typeConverter.AsTypeConverterCF().ConvertFrom(value);
    }
    /// <summary>
    /// The culture argument is passed through unchanged, so a null culture reaches TypeConverterCF
    /// as null.
    /// </summary>
    public static object ConvertFrom(this TypeConverter typeConverter, ITypeDescriptorContext context, CultureInfo culture, object value) {
        return typeConverter.AsTypeConverterCF().ConvertFrom(context, culture, value);
    }
    /// <summary>
    /// The invariant-string and plain-string variants map one to one onto their TypeConverterCF
    /// counterparts; any culture choice between them happens there.
    /// </summary>
    public static object ConvertFromInvariantString(this TypeConverter typeConverter, string text) {
        return typeConverter.AsTypeConverterCF().ConvertFromInvariantString(text);
    }
    public static object ConvertFromInvariantString(this TypeConverter typeConverter, ITypeDescriptorContext context, string text) {
        return typeConverter.AsTypeConverterCF().ConvertFromInvariantString(context, text);
    }
    /// <summary>
    /// Three ConvertFromString overloads follow, differing only in whether context and culture are
    /// given; each forwards only the arguments it receives.
    /// </summary>
    public static object ConvertFromString(this TypeConverter typeConverter, string text) {
        return typeConverter.AsTypeConverterCF().ConvertFromString(text);
    }
    public static object ConvertFromString(this TypeConverter typeConverter, ITypeDescriptorContext context, string text) {
        return typeConverter.AsTypeConverterCF().ConvertFromString(context, text);
    }
    public static object ConvertFromString(this TypeConverter typeConverter, ITypeDescriptorContext context, CultureInfo culture, string text) {
        return typeConverter.AsTypeConverterCF().ConvertFromString(context, culture, text);
    }
    /// <summary>
    /// destinationType is forwarded as given; deciding whether the conversion is possible is left
    /// to TypeConverterCF.
    /// </summary>
    public static object ConvertTo(this TypeConverter typeConverter, object value, Type destinationType) {
        return typeConverter.AsTypeConverterCF().ConvertTo(value, destinationType);
    }
    public static object ConvertTo(this TypeConverter typeConverter, ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
        return typeConverter.AsTypeConverterCF().ConvertTo(context, culture, value, destinationType);
    }
    /// <summary>
    /// Returns string, matching the TypeConverterCF member, so callers get the string result
    /// without a cast.
    /// </summary>
    public static string ConvertToInvariantString(this TypeConverter typeConverter, object value) {
        return typeConverter.AsTypeConverterCF().ConvertToInvariantString(value);
    }
    public static string ConvertToInvariantString(this TypeConverter typeConverter, ITypeDescriptorContext context, object value) {
        return typeConverter.AsTypeConverterCF().ConvertToInvariantString(context, value);
    }
    public static string ConvertToString(this TypeConverter typeConverter, object value) {
        return typeConverter.AsTypeConverterCF().ConvertToString(value);
    }
    public static string ConvertToString(this TypeConverter typeConverter, ITypeDescriptorContext context, object value) {
        return typeConverter.AsTypeConverterCF().ConvertToString(context, value);
    }
    public static string ConvertToString(this TypeConverter typeConverter, ITypeDescriptorContext context, CultureInfo culture, object value) {
        return typeConverter.AsTypeConverterCF().ConvertToString(context, culture, value);
    }
    /// <summary>
    /// propertyValues is forwarded as the same dictionary reference.
    /// </summary>
    public static object CreateInstance(this TypeConverter typeConverter, IDictionary propertyValues) {
        return typeConverter.AsTypeConverterCF().CreateInstance(propertyValues);
    }
    public static object CreateInstance(this TypeConverter typeConverter, ITypeDescriptorContext context, IDictionary propertyValues) {
        return typeConverter.AsTypeConverterCF().CreateInstance(context, propertyValues);
    }
    /// <summary>
    /// The supported checks can be called before CreateInstance, but nothing here forces that
    /// order.
    /// </summary>
    public static bool GetCreateInstanceSupported(this TypeConverter typeConverter) {
        return typeConverter.AsTypeConverterCF().GetCreateInstanceSupported();
    }
    public static bool GetCreateInstanceSupported(this TypeConverter typeConverter, ITypeDescriptorContext context) {
        return typeConverter.AsTypeConverterCF().GetCreateInstanceSupported(context);
    }
    /// <summary>
    /// The three GetProperties overloads add context and then an attribute filter, each forwarded
    /// directly.
    /// </summary>
    public static PropertyDescriptorCollection GetProperties(this TypeConverter typeConverter, object value) {
        return typeConverter.AsTypeConverterCF().GetProperties(value);
    }
    public static PropertyDescriptorCollection GetProperties(this TypeConverter typeConverter, ITypeDescriptorContext context, object value) {
        return typeConverter.AsTypeConverterCF().GetProperties(context, value);
    }
    public static PropertyDescriptorCollection GetProperties(this TypeConverter typeConverter, ITypeDescriptorContext context, object value, Attribute[] attributes) {
        return typeConverter.AsTypeConverterCF().GetProperties(context, value, attributes);
    }
    public static bool GetPropertiesSupported(this TypeConverter typeConverter) {
        return typeConverter.AsTypeConverterCF().GetPropertiesSupported();
    }
    public static bool GetPropertiesSupported(this TypeConverter typeConverter, ITypeDescriptorContext context) {
        return typeConverter.AsTypeConverterCF().GetPropertiesSupported(context);
    }
    /// <summary>
    /// The overload without context returns ICollection.
    /// </summary>
    public static ICollection GetStandardValues(this TypeConverter typeConverter) {
        return typeConverter.AsTypeConverterCF().GetStandardValues();
    }
    /// <summary>
    /// Unlike the overload above, this one returns TypeConverterCF.StandardValuesCollection, so
    /// callers using a context get the nested collection type directly.
    /// </summary>
    public static TypeConverterCF.StandardValuesCollection GetStandardValues(this TypeConverter typeConverter, ITypeDescriptorContext context) {
        return typeConverter.AsTypeConverterCF().GetStandardValues(context);
    }
    /// <summary>
    /// Exclusive and Supported are separate queries; each goes straight to TypeConverterCF with no
    /// combined logic here.
    /// </summary>
    public static bool GetStandardValuesExclusive(this TypeConverter typeConverter) {
        return typeConverter.AsTypeConverterCF().GetStandardValuesExclusive();
    }
    public static bool GetStandardValuesExclusive(this TypeConverter typeConverter, ITypeDescriptorContext context) {
        return typeConverter.AsTypeConverterCF().GetStandardValuesExclusive(context);
    }
    public static bool GetStandardValuesSupported(this TypeConverter typeConverter) {
        return typeConverter.AsTypeConverterCF().GetStandardValuesSupported();
    }
    public static bool GetStandardValuesSupported(this TypeConverter typeConverter, ITypeDescriptorContext context) {
        return typeConverter.AsTypeConverterCF().GetStandardValuesSupported(context);
    }
    /// <summary>
    /// Same forwarding as the rest; a converter that is not a TypeConverterCF makes IsValid throw
    /// instead of returning false.
    /// </summary>
    public static bool IsValid(this TypeConverter typeConverter, object value) {
        return typeConverter.AsTypeConverterCF().IsValid(value);
    }
    public static bool IsValid(this TypeConverter typeConverter, ITypeDescriptorContext context, object value) {
        return typeConverter.AsTypeConverterCF().IsValid(context, value);
    }
}
