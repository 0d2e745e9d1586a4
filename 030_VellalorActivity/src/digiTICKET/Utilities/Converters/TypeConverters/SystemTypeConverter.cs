/*
 * Exposes the System.ComponentModel TypeConverter operations as static methods keyed by a Type.
 * Each method looks up the converter for that type through one shared provider field and forwards
 * the call to it. Conversions between string and another type are routed so the converter of the
 * non-string side does the work. Throwing members reject a null Type with ArgumentNullException
 * before the lookup. The Try members catch every exception from the converter and report false
 * with a null or default result. Overloads without a context pass null; those without a culture
 * use the current culture, the invariant culture, a null culture or the converter's own default,
 * depending on the overload.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

using Vellalor.Activity.digiTICKET.Utilities.Providers;

namespace Vellalor.Activity.digiTICKET.Utilities.Converters.TypeConverters
{
    public static class SystemTypeConverter
    {
        /// <summary>
        /// Single provider instance shared by every method in the class. Each call looks up the
        /// converter for a Type through it, so swapping this provider changes the converter used
        /// for every type at once.
        /// </summary>
        private static IAssociatedItemProvider<Type, TypeConverter> _TypeConverterProvider = new TypeConverterProvider();

        /// <summary>
        /// Supplies a null context, which reaches the converter unchanged.
        /// </summary>
        public static bool CanConvertFrom(Type destinationType, Type sourceType)
        {
            return CanConvertFrom(destinationType, null, sourceType);
        }
        public static bool CanConvertFrom(Type destinationType, ITypeDescriptorContext context, Type sourceType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            bool canConvertFrom;
            // Conversion into string is answered by the source type's converter (CanConvertTo
            // string) rather than by string's own converter. For example,
            // CanConvertFrom(typeof(string), typeof(DateTime)) is decided by the converter for
            // DateTime. Every other destination asks the destination's converter whether it
            // accepts sourceType.
            if (destinationType == typeof(string))
            {
                canConvertFrom = _TypeConverterProvider.GetItem(sourceType).CanConvertTo(context, destinationType);
            }
            else
            {
                canConvertFrom = _TypeConverterProvider.GetItem(destinationType).CanConvertFrom(context, sourceType);
            }
            return canConvertFrom;
        }

        public static bool CanConvertTo(Type sourceType, Type destinationType)
        {
            return CanConvertTo(sourceType, null, destinationType);
        }
        public static bool CanConvertTo(Type sourceType, ITypeDescriptorContext context, Type destinationType)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            bool canConvertTo;
            // Mirror of CanConvertFrom. When the source is string, the destination's converter is
            // asked whether it can parse from string; otherwise the source's converter decides
            // whether it can produce destinationType.
            if (sourceType == typeof(string))
            {
                canConvertTo = _TypeConverterProvider.GetItem(destinationType).CanConvertFrom(context, sourceType);
            }
            else
            {
                canConvertTo = _TypeConverterProvider.GetItem(sourceType).CanConvertTo(context, destinationType);
            }
            return canConvertTo;
        }

        public static object ConvertFrom(Type destinationType, object value)
        {
            // Uses the current culture and no context.
            return ConvertFrom(destinationType, null, CultureInfo.CurrentCulture, value);
        }
        public static object ConvertFrom(Type destinationType, ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            object convertFrom;
            // For a string destination, the runtime type of value picks the converter, so what
            // matters is the actual object rather than a declared type. A null value has no
            // runtime type, so it falls through to the converter looked up for string, whose
            // ConvertFrom receives the null.
            if (destinationType == typeof(string) && value != null)
            {
                convertFrom = _TypeConverterProvider.GetItem(value.GetType()).ConvertTo(context, culture, value, destinationType);
            }
            else
            {
                convertFrom = _TypeConverterProvider.GetItem(destinationType).ConvertFrom(context, culture, value);
            }
            return convertFrom;
        }

        public static object ConvertFromInvariantString(Type destinationType, string text)
        {
            return ConvertFromInvariantString(destinationType, null, text);
        }
        public static object ConvertFromInvariantString(Type destinationType, ITypeDescriptorContext context, string text)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            // The converter parses text with the invariant culture, so the result does not depend
            // on the machine's regional settings.
            return _TypeConverterProvider.GetItem(destinationType).ConvertFromInvariantString(context, text);
        }

        public static object ConvertFromString(Type destinationType, string text)
        {
            return ConvertFromString(destinationType, null, CultureInfo.CurrentCulture, text);
        }
        /// <summary>
        /// Fixes the culture to the current culture; only the context comes from the caller.
        /// </summary>
        public static object ConvertFromString(Type destinationType, ITypeDescriptorContext context, string text)
        {
            return ConvertFromString(destinationType, context, CultureInfo.CurrentCulture, text);
        }
        public static object ConvertFromString(Type destinationType, ITypeDescriptorContext context, CultureInfo culture, string text)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).ConvertFromString(context, culture, text);
        }

        public static object ConvertTo(Type sourceType, object value, Type destinationType)
        {
            // sourceType is taken as given and is never compared with the runtime type of value.
            return ConvertTo(sourceType, null, CultureInfo.CurrentCulture, value, destinationType);
        }
        public static object ConvertTo(Type sourceType, ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            object convertFrom;
            // When the source is a non-null string, the destination's converter parses it with
            // ConvertFrom, instead of string's converter trying to produce destinationType. For
            // example, ConvertTo(typeof(string), null, culture, "12", typeof(int)) is handled by
            // the converter for int. A null value still goes to the source type's converter
            // through ConvertTo.
            if (sourceType == typeof(string) && value != null)
            {
                convertFrom = _TypeConverterProvider.GetItem(destinationType).ConvertFrom(context, culture, value);
            }
            else
            {
                convertFrom = _TypeConverterProvider.GetItem(sourceType).ConvertTo(context, culture, value, destinationType);
            }
            return convertFrom;
        }

        /// <summary>
        /// Unlike the TryConvertToInvariantString variants, this overload lets any exception thrown
        /// by the converter propagate to the caller.
        /// </summary>
        public static string ConvertToInvariantString(Type sourceType, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            return _TypeConverterProvider.GetItem(sourceType).ConvertToInvariantString(value);
        }
        public static string ConvertToInvariantString(Type sourceType, ITypeDescriptorContext context, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            return _TypeConverterProvider.GetItem(sourceType).ConvertToInvariantString(context, value);
        }

        public static string ConvertToString(Type sourceType, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            return _TypeConverterProvider.GetItem(sourceType).ConvertToString(value);
        }
        public static string ConvertToString(Type sourceType, ITypeDescriptorContext context, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            return _TypeConverterProvider.GetItem(sourceType).ConvertToString(context, value);
        }
        public static string ConvertToString(Type sourceType, ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            return _TypeConverterProvider.GetItem(sourceType).ConvertToString(context, culture, value);
        }

        /// <summary>
        /// The converter of destinationType builds the object from the dictionary of property
        /// values. GetCreateInstanceSupported below reports whether that converter supports this.
        /// </summary>
        public static object CreateInstance(Type destinationType, IDictionary propertyValues)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).CreateInstance(propertyValues);
        }
        public static object CreateInstance(Type destinationType, ITypeDescriptorContext context, IDictionary propertyValues)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).CreateInstance(context, propertyValues);
        }

        public static bool GetCreateInstanceSupported(Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).GetCreateInstanceSupported();
        }
        public static bool GetCreateInstanceSupported(Type destinationType, ITypeDescriptorContext context)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).GetCreateInstanceSupported(context);
        }

        /// <summary>
        /// Unlike the other members, which call GetItem directly, this one goes through
        /// TryGetDefault. A failed lookup becomes an InvalidOperationException whose message names
        /// this class and the requested type.
        /// </summary>
        public static TypeConverter GetDefault(Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            TypeConverter typeConverter;
            if (TryGetDefault(destinationType, out typeConverter) == false)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                                                                    "{0} does not support type '{1}'", typeof(SystemTypeConverter).Name, destinationType));
            }
            return typeConverter;
        }

        /// <summary>
        /// The property set comes from the converter of sourceType, with value as the instance
        /// being described.
        /// </summary>
        public static PropertyDescriptorCollection GetProperties(Type sourceType, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            return _TypeConverterProvider.GetItem(sourceType).GetProperties(value);
        }
        public static PropertyDescriptorCollection GetProperties(Type sourceType, ITypeDescriptorContext context, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            return _TypeConverterProvider.GetItem(sourceType).GetProperties(context, value);
        }
        public static PropertyDescriptorCollection GetProperties(Type sourceType, ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            return _TypeConverterProvider.GetItem(sourceType).GetProperties(context, value, attributes);
        }

        public static bool GetPropertiesSupported(Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).GetPropertiesSupported();
        }
        public static bool GetPropertiesSupported(Type destinationType, ITypeDescriptorContext context)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).GetPropertiesSupported(context);
        }

        /// <summary>
        /// This overload returns the untyped ICollection from the converter's context-free call.
        /// The context overload below returns TypeConverter.StandardValuesCollection.
        /// </summary>
        public static ICollection GetStandardValues(Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).GetStandardValues();
        }
        public static TypeConverter.StandardValuesCollection GetStandardValues(Type destinationType, ITypeDescriptorContext context)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).GetStandardValues(context);
        }

        /// <summary>
        /// Asks the destination type's converter whether its standard values are the only values it
        /// accepts.
        /// </summary>
        public static bool GetStandardValuesExclusive(Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).GetStandardValuesExclusive();
        }
        public static bool GetStandardValuesExclusive(Type destinationType, ITypeDescriptorContext context)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).GetStandardValuesExclusive(context);
        }

        public static bool GetStandardValuesSupported(Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).GetStandardValuesSupported();
        }
        public static bool GetStandardValuesSupported(Type destinationType, ITypeDescriptorContext context)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            return _TypeConverterProvider.GetItem(destinationType).GetStandardValuesSupported(context);
        }

        /// <summary>
        /// Validity is judged by the converter of sourceType, not by the runtime type of value.
        /// </summary>
        public static bool IsValid(Type sourceType, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            return _TypeConverterProvider.GetItem(sourceType).IsValid(value);
        }
        public static bool IsValid(Type sourceType, ITypeDescriptorContext context, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            return _TypeConverterProvider.GetItem(sourceType).IsValid(context, value);
        }

        /// <summary>
        /// Turns value into a string with the invariant culture, using the converter of sourceType.
        /// Because of the &amp;&amp;, the conversion is skipped when the lookup fails. Result stays
        /// null and false is returned both when no converter is found and when the conversion
        /// throws.
        /// </summary>
        public static bool TryConvertFrom(Type sourceType, object value, out string result)
        {
            result = null;
            TypeConverter conv;
            return _TypeConverterProvider.TryGetItem(sourceType, out conv) && TryConvertFrom(value, conv, out result);
        }
        /// <summary>
        /// Same as the overload above, but formats with the caller's context and culture through
        /// ConvertToString. The TryConvertToString overloads all arrive here.
        /// </summary>
        public static bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Type sourceType, object value, out string result)
        {
            result = null;
            TypeConverter conv;
            return _TypeConverterProvider.TryGetItem(sourceType, out conv) && TryConvertFrom(context, culture, value, conv, out result);
        }
        
        /// <summary>
        /// Catches every exception from the converter, so a failing conversion returns false with
        /// result still null instead of throwing. A null converter also returns false. T only fixes
        /// the static type of value; the public callers pass object.
        /// </summary>
        internal static bool TryConvertFrom<T>(T value, TypeConverter converter, out string result)
        {
            bool converted = false;
            result = null;
            if (converter != null)
            {
                try
                {
                    result = converter.ConvertToInvariantString(value);
                    converted = true;
                }
                catch
                {
                    converted = false;
                }
            }
            return converted;
        }
        /// <summary>
        /// Culture-aware form of the helper above. Whatever culture arrives, including null from
        /// the caller, is passed to ConvertToString unchanged.
        /// </summary>
        internal static bool TryConvertFrom<T>(ITypeDescriptorContext context, CultureInfo culture, T value, TypeConverter converter, out string result)
        {
            bool converted = false;
            result = null;
            if (converter != null)
            {
                try
                {
                    result = converter.ConvertToString(context, culture, value);
                    converted = true;
                }
                catch
                {
                    converted = false;
                }
            }
            return converted;
        }

        /// <summary>
        /// Fixes the culture to InvariantCulture and enters the TryConvertFromString chain, which
        /// ends in the culture-aware TryConvertTo.
        /// </summary>
        public static bool TryConvertFromInvariantString(string text, Type destinationType, out object result)
        {
            return TryConvertFromString(null, CultureInfo.InvariantCulture, text, destinationType, out result);
        }
        public static bool TryConvertFromInvariantString(ITypeDescriptorContext context, string text, Type destinationType, out object result)
        {
            return TryConvertFromString(context, CultureInfo.InvariantCulture, text, destinationType, out result);
        }
        /// <summary>
        /// Passes a null culture, not the current culture that the context overload below uses. The
        /// null reaches the converter's ConvertFromString unchanged.
        /// </summary>
        public static bool TryConvertFromString(string text, Type destinationType, out object result)
        {
            return TryConvertFromString(null, null, text, destinationType, out result);
        }
        public static bool TryConvertFromString(ITypeDescriptorContext context, string text, Type destinationType, out object result)
        {
            return TryConvertFromString(context, CultureInfo.CurrentCulture, text, destinationType, out result);
        }
        /// <summary>
        /// Parsing a string is delegated to TryConvertTo, which looks up the converter of
        /// destinationType.
        /// </summary>
        public static bool TryConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text, Type destinationType, out object result)
        {
            return TryConvertTo(context, culture, text, destinationType, out result);
        }

        /// <summary>
        /// Parses value with the invariant culture (ConvertFromInvariantString) using the converter
        /// of destinationType. Result is null and false is returned when no converter is found or
        /// parsing throws.
        /// </summary>
        public static bool TryConvertTo(string value, Type destinationType, out object result)
        {
            result = null;
            TypeConverter conv;
            return _TypeConverterProvider.TryGetItem(destinationType, out conv) && TryConvertTo(value, conv, out result);
        }
        /// <summary>
        /// The cast to T sits inside the try, so an InvalidCastException is also reported as false
        /// and result keeps default(T). The public callers use T = object, where the cast cannot
        /// fail, even for a null result.
        /// </summary>
        internal static bool TryConvertTo<T>(string value, TypeConverter converter, out T result)
        {
            bool converted = false;
            result = default(T);
            if (converter != null)
            {
                try
                {
                    result = (T)converter.ConvertFromInvariantString(value);
                    converted = true;
                }
                catch
                {
                    converted = false;
                }
            }
            return converted;
        }

        /// <summary>
        /// Culture-aware counterpart of the invariant TryConvertTo above. The context and culture
        /// reach ConvertFromString unchanged.
        /// </summary>
        public static bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, Type destinationType, out object result)
        {
            result = null;
            TypeConverter conv;
            return _TypeConverterProvider.TryGetItem(destinationType, out conv) && TryConvertTo(context, culture, value, conv, out result);
        }
        /// <summary>
        /// Same catch-all pattern as the invariant helper; a failed parse or cast leaves result at
        /// default(T).
        /// </summary>
        internal static bool TryConvertTo<T>(ITypeDescriptorContext context, CultureInfo culture, string value, TypeConverter converter, out T result)
        {
            bool converted = false;
            result = default(T);
            if (converter != null)
            {
                try
                {
                    result = (T)converter.ConvertFromString(context, culture, value);
                    converted = true;
                }
                catch
                {
                    converted = false;
                }
            }
            return converted;
        }

        /// <summary>
        /// Fixes the culture to InvariantCulture. Like every TryConvertToString overload, this ends
        /// in the TryConvertFrom overload that takes a context and culture.
        /// </summary>
        public static bool TryConvertToInvariantString(Type sourceType, object value, out string result)
        {
            return TryConvertToString(null, CultureInfo.InvariantCulture, sourceType, value, out result);
        }
        public static bool TryConvertToInvariantString(ITypeDescriptorContext context, Type sourceType, object value, out string result)
        {
            return TryConvertToString(context, CultureInfo.InvariantCulture, sourceType, value, out result);
        }
        /// <summary>
        /// Producing a string from a value is implemented by TryConvertFrom, which formats with the
        /// converter of sourceType.
        /// </summary>
        public static bool TryConvertToString(ITypeDescriptorContext context, CultureInfo culture, Type sourceType, object value, out string result)
        {
            return TryConvertFrom(context, culture, sourceType, value, out result);
        }
        /// <summary>
        /// Defaults to the current culture and a null context.
        /// </summary>
        public static bool TryConvertToString(Type sourceType, object value, out string result)
        {
            return TryConvertToString(null, CultureInfo.CurrentCulture, sourceType, value, out result);
        }
        public static bool TryConvertToString(ITypeDescriptorContext context, Type sourceType, object value, out string result)
        {
            return TryConvertToString(context, CultureInfo.CurrentCulture, sourceType, value, out result);
        }

        /// <summary>
        /// Direct pass-through to the provider lookup, which GetDefault relies on. No null check is
        /// made here, so a null value goes straight to the provider.
        /// </summary>
        public static bool TryGetDefault(Type value, out TypeConverter result)
        {
            return _TypeConverterProvider.TryGetItem(value, out result);
        }
    }
}
