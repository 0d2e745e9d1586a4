/*
 * Gives typed static access to the default TypeConverter for T, so callers get T back without
 * casting at each site. Most members forward to the converter cached in Default; ConvertFrom and
 * ConvertTo reach other types through a string, turning the source into text with one type's
 * default converter and parsing it with the other's. The Try-methods route through
 * TypeConverterHelper with the same cached converter, and the culture each overload passes decides
 * how text is read or written.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Utilities.Converters
{
   public static class SystemTypeConverter<T>
   {
      /// <summary>
      /// Resolved once per closed type T during type initialization, so every Default-based member
      /// shares this one converter instance.
      /// </summary>
      private static TypeConverter _Default = SystemTypeConverter.GetDefault(typeof(T));

      public static TypeConverter Default
      {
         get { return _Default; }
      }

      /// <summary>
      /// Accepts T or any type derived from it directly; for any other type it only asks whether a
      /// default converter exists for sourceType, which is what ConvertFrom needs to produce text,
      /// not proof that T's converter can parse that text.
      /// </summary>
      public static bool CanConvertFrom(Type sourceType)
      {
         if(typeof(T).IsAssignableFrom(sourceType))
            return true;

         TypeConverter converter;
         return SystemTypeConverter.TryGetDefault(sourceType, out converter);
      }

      /// <summary>
      /// The context is ignored; both overloads give the same answer.
      /// </summary>
      public static bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
      { return CanConvertFrom(sourceType); }

      /// <summary>
      /// True for T itself or any base type or interface of T, where ConvertTo returns the value as
      /// is; otherwise true whenever destinationType has a default converter, without checking the
      /// text T produces.
      /// </summary>
      public static bool CanConvertTo(Type destinationType)
      {
         if(destinationType == null)
            throw new ArgumentNullException("destinationType");

         //converting from T
         if(destinationType.IsAssignableFrom(typeof(T)))
            return true;

         //convert using default converter for "destinationType"
         TypeConverter converter;
         return SystemTypeConverter.TryGetDefault(destinationType, out converter);
      }

      /// <summary>
      /// As in CanConvertFrom, the context plays no part.
      /// </summary>
      public static bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
      { return CanConvertTo(destinationType); }

      public static T ConvertFrom(object value)
      { return ConvertFrom(null, null, value); }

      /// <summary>
      /// For example, with T as int and a double 3 as value, the double converter yields "3" and
      /// int's converter parses it to 3; a double 2.5 gives "2.5", which int's converter rejects by
      /// throwing. A null text from the source converter is parsed as an empty string.
      /// </summary>
      public static T ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
      {
         if(value == null)
            throw new ArgumentNullException("value");

         T result;
         Type type = value.GetType();

         //if value is already a T then return it.
         if(typeof(T).IsAssignableFrom(type))
            result = (T) value;
         else
         {
            TypeConverter converter = SystemTypeConverter.GetDefault(type);
            result = ConvertFromString(context, culture, converter.ConvertToString(context, culture, value) ?? String.Empty);
         }

         return result;
      }

      /// <summary>
      /// These casts unbox or cast the converter's object result, so a null result for a value-type
      /// T throws at the cast.
      /// </summary>
      public static T ConvertFromInvariantString(string text)
      { return (T) Default.ConvertFromInvariantString(text); }

      public static T ConvertFromInvariantString(ITypeDescriptorContext context, string text)
      { return (T) Default.ConvertFromInvariantString(context, text); }

      public static T ConvertFromString(string text)
      { return (T) Default.ConvertFromString(text); }

      public static T ConvertFromString(ITypeDescriptorContext context, string text)
      { return (T) Default.ConvertFromString(context, text); }

      public static T ConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text)
      { return (T) Default.ConvertFromString(context, culture, text); }

      public static Object ConvertTo(T value, Type destinationType)
      { return ConvertTo(null, null, value, destinationType); }

      /// <summary>
      /// The object from ConvertTo is cast to TOut, so a null result for a value-type TOut throws.
      /// </summary>
      public static TOut ConvertTo<TOut>(T value)
      { return (TOut) ConvertTo(value, typeof(TOut)); }

      /// <summary>
      /// Reverse of ConvertFrom: T's converter writes the value as text and destinationType's
      /// default converter parses it; for example int 42 to double goes through "42" and yields
      /// 42.0. The value itself is passed to the converters as given, including null.
      /// </summary>
      public static Object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, T value, Type destinationType)
      {
         if(destinationType == null)
            throw new ArgumentNullException("destinationType");

         Object result;

         //converting from T
         if(destinationType.IsAssignableFrom(typeof(T)))
            result = value;
         else
         {
            TypeConverter converter;
            converter = SystemTypeConverter.GetDefault(destinationType);
            //convert using default converter for "destinationType"
            result = converter.ConvertFromString(context, culture, ConvertToString(context, culture, value) ?? String.Empty);
         }
         return result;
      }

      public static TOut ConvertTo<TOut>(ITypeDescriptorContext context, CultureInfo culture, T value)
      { return (TOut) ConvertTo(context, culture, value, typeof(TOut)); }

      public static string ConvertToInvariantString(T value)
      { return Default.ConvertToInvariantString(value); }

      public static string ConvertToInvariantString(ITypeDescriptorContext context, T value)
      { return Default.ConvertToInvariantString(context, value); }

      public static string ConvertToString(T value)
      { return Default.ConvertToString(value); }

      public static string ConvertToString(ITypeDescriptorContext context, T value)
      { return Default.ConvertToString(context, value); }

      public static string ConvertToString(ITypeDescriptorContext context, CultureInfo culture, T value)
      { return Default.ConvertToString(context, culture, value); }

      public static T CreateInstance(IDictionary propertyValues)
      { return (T) Default.CreateInstance(propertyValues); }

      public static T CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
      { return (T) Default.CreateInstance(context, propertyValues); }

      public static bool GetCreateInstanceSupported()
      { return Default.GetCreateInstanceSupported(); }

      public static bool GetCreateInstanceSupported(ITypeDescriptorContext context)
      { return Default.GetCreateInstanceSupported(context); }

      public static PropertyDescriptorCollection GetProperties(T value)
      { return Default.GetProperties(value); }

      public static PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, T value)
      { return Default.GetProperties(context, value); }

      public static PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, T value, Attribute[] attributes)
      { return Default.GetProperties(context, value, attributes); }

      public static bool GetPropertiesSupported()
      { return Default.GetPropertiesSupported(); }

      public static bool GetPropertiesSupported(ITypeDescriptorContext context)
      { return Default.GetPropertiesSupported(context); }

      public static ICollection GetStandardValues()
      { return Default.GetStandardValues(); }

      public static TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
      { return Default.GetStandardValues(context); }

      public static bool GetStandardValuesExclusive()
      { return Default.GetStandardValuesExclusive(); }

      public static bool GetStandardValuesExclusive(ITypeDescriptorContext context)
      { return Default.GetStandardValuesExclusive(context); }

      public static bool GetStandardValuesSupported()
      { return Default.GetStandardValuesSupported(); }

      public static bool GetStandardValuesSupported(ITypeDescriptorContext context)
      { return Default.GetStandardValuesSupported(context); }

      public static bool IsValid(T value)
      { return Default.IsValid(value); }

      public static bool IsValid(ITypeDescriptorContext context, T value)
      { return Default.IsValid(context, value); }

      /// <summary>
      /// Takes a T and yields its text: TypeConverterHelper receives the cached converter, and the
      /// to-string Try-methods below all end here.
      /// </summary>
      public static bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, T value, out string result)
      { return TypeConverterHelper.TryConvertFrom(context, culture, value, _Default, out result); }

      /// <summary>
      /// Text-to-T Try-methods funnel through TryConvertFromString into TryConvertTo; the invariant
      /// overloads fix InvariantCulture.
      /// </summary>
      public static bool TryConvertFromInvariantString(string text, out T result)
      { return TryConvertFromString(null, CultureInfo.InvariantCulture, text, out result); }

      public static bool TryConvertFromInvariantString(ITypeDescriptorContext context, string text, out T result)
      { return TryConvertFromString(context, CultureInfo.InvariantCulture, text, out result); }

      /// <summary>
      /// Unlike the context overload below, which passes CurrentCulture, this one passes a null
      /// culture and leaves its handling to TypeConverterHelper.
      /// </summary>
      public static bool TryConvertFromString(string text, out T result)
      { return TryConvertFromString(null, null, text, out result); }

      public static bool TryConvertFromString(ITypeDescriptorContext context, string text, out T result)
      { return TryConvertFromString(context, CultureInfo.CurrentCulture, text, out result); }

      public static bool TryConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text, out T result)
      { return TryConvertTo(context, culture, text, out result); }

      /// <summary>
      /// This overload reaches TypeConverterHelper without context or culture, a different helper
      /// overload from the one below.
      /// </summary>
      public static bool TryConvertTo(string value, out T result)
      { return TypeConverterHelper.TryConvertTo(value, _Default, out result); }

      public static bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out T result)
      { return TypeConverterHelper.TryConvertTo(context, culture, value, _Default, out result); }

      public static bool TryConvertToInvariantString(T value, out string result)
      { return TryConvertToString(null, CultureInfo.InvariantCulture, value, out result); }

      public static bool TryConvertToInvariantString(ITypeDescriptorContext context, T value, out string result)
      { return TryConvertToString(context, CultureInfo.InvariantCulture, value, out result); }

      /// <summary>
      /// Passes CurrentCulture explicitly, so with a null context it matches the context overload
      /// rather than the null-culture path that TryConvertFromString(string, out T) takes.
      /// </summary>
      public static bool TryConvertToString(T value, out string result)
      { return TryConvertToString(null, CultureInfo.CurrentCulture, value, out result); }

      public static bool TryConvertToString(ITypeDescriptorContext context, T value, out string result)
      { return TryConvertToString(context, CultureInfo.CurrentCulture, value, out result); }

      public static bool TryConvertToString(ITypeDescriptorContext context, CultureInfo culture, T value, out string result)
      { return TryConvertFrom(context, culture, value, out result); }

      /// <summary>
      /// Performs a fresh lookup through SystemTypeConverter rather than reading _Default, and
      /// reports through its bool whether a default converter for T exists.
      /// </summary>
      public static bool TryGetDefault(out TypeConverter result)
      { return SystemTypeConverter.TryGetDefault(typeof(T), out result); }
   }
}
