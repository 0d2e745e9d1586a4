/*
 * Offers TypeConverter operations as static calls keyed by a Type, so callers can convert,
 * validate or inspect values without fetching a converter themselves. Every method gets its
 * converter from one shared provider in a static field. The lookup uses the source or the
 * destination type, depending on the direction of the call, and the remaining arguments go to the
 * matching TypeConverter method. The methods that throw check their Type arguments for null and
 * use the provider's GetItem. The Try methods use TryGetItem and a helper, and return false if
 * either step fails. Many shorter overloads fill in a null context and a culture, then delegate to
 * a fuller overload.
 */
namespace Vellalor.digiTICKET.Utilities.Converters
{
    #region Using

    using System;

    using System.Collections;

    using System.ComponentModel;

    using System.Globalization;

    using Providers;

    using TypeConverters;

    #endregion Using

    public static class SystemTypeConverter
    {
        /// <summary>
        /// One provider instance, created when the class is initialized and shared by every method,
        /// maps a Type to the TypeConverter used for it. Replacing it changes the converter behind
        /// every call in the class.
        /// </summary>
        static IAssociatedItemProvider<System.Type, TypeConverter> _TypeConverterProvider = new TypeConverterProvider();

        /// <summary>
        /// The destination comes first and the source second, the reverse of CanConvertTo. Swapping
        /// the two arguments asks the opposite question without any error.
        /// </summary>
        public static bool CanConvertFrom(Type destinationType, Type sourceType)
        {
            // Supplies a null context. The null checks happen in the three-argument overload.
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

            // When the destination is string, the source type's converter is asked
            // CanConvertTo(string). Otherwise the destination's converter is asked whether it
            // accepts sourceType. For example, CanConvertFrom(typeof(string), typeof(int)) and
            // CanConvertFrom(typeof(int), typeof(string)) both consult int's converter, through
            // CanConvertTo and CanConvertFrom respectively.
            if (destinationType == typeof(string))
            {
                return _TypeConverterProvider.GetItem(sourceType).CanConvertTo(context, destinationType);
            }
            else
            {
                return _TypeConverterProvider.GetItem(destinationType).CanConvertFrom(context, sourceType);
            }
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

            // This mirrors CanConvertFrom. A string source goes to the destination's converter as
            // CanConvertFrom(string), and any other source goes to its own converter's
            // CanConvertTo. Whenever exactly one side is string, the answer comes from the other
            // type's converter.
            if (sourceType == typeof(string))
            {
                return _TypeConverterProvider.GetItem(destinationType).CanConvertFrom(context, sourceType);
            }
            else
            {
                return _TypeConverterProvider.GetItem(sourceType).CanConvertTo(context, destinationType);
            }
        }

        public static object ConvertFrom(Type destinationType, object value)
        {
            // Supplies no context and the current culture, so the result for a culture-sensitive
            // type can depend on the machine's settings. The four-argument overload lets a caller
            // choose the culture.
            return ConvertFrom(destinationType, null, CultureInfo.CurrentCulture, value);
        }

        public static object ConvertFrom(Type destinationType, ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            // A non-null value headed for string is formatted by the converter of its runtime
            // type. For example, ConvertFrom(typeof(string), 42) looks up typeof(int) and calls
            // ConvertTo. A null value has no runtime type, so it skips this branch and goes to
            // ConvertFrom on the string type's converter.
            if (destinationType == typeof(string) && value != null)
            {
                return _TypeConverterProvider.GetItem(value.GetType()).ConvertTo(context, culture, value, destinationType);
            }
            else
            {
                return _TypeConverterProvider.GetItem(destinationType).ConvertFrom(context, culture, value);
            }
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

            // The context is passed on, and TypeConverter.ConvertFromInvariantString itself fixes
            // the culture to invariant.
            return _TypeConverterProvider.GetItem(destinationType).ConvertFromInvariantString(context, text);
        }

        public static object ConvertFromString(Type destinationType, string text)
        {
            // Both shorter overloads use CultureInfo.CurrentCulture and end in the four-argument
            // form, which is the only one that checks destinationType.
            return ConvertFromString(destinationType, null, CultureInfo.CurrentCulture, text);
        }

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

            // culture is not checked and reaches the converter's ConvertFromString unchanged.
            return _TypeConverterProvider.GetItem(destinationType).ConvertFromString(context, culture, text);
        }

        public static object ConvertTo(Type sourceType, object value, Type destinationType)
        {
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

            // A non-null value declared as string is parsed by the destination's converter through
            // ConvertFrom. The value is not checked to really be a string, so any other object is
            // left to that converter. A null value, or any source type other than string, goes to
            // ConvertTo on the source type's converter.
            if (sourceType == typeof(string) && value != null)
            {
                return _TypeConverterProvider.GetItem(destinationType).ConvertFrom(context, culture, value);
            }
            else
            {
                return _TypeConverterProvider.GetItem(sourceType).ConvertTo(context, culture, value, destinationType);
            }
        }

        public static string ConvertToInvariantString(Type sourceType, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }

            // TypeConverter.ConvertToInvariantString applies the invariant culture. value is
            // passed on unchecked, null included.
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

            // Without a culture argument, TypeConverter.ConvertToString formats with the current
            // culture.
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

        /// <summary>
        /// This is the only ConvertToString overload that lets the caller choose the culture.
        /// </summary>
        public static string ConvertToString(Type sourceType, ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }

            return _TypeConverterProvider.GetItem(sourceType).ConvertToString(context, culture, value);
        }

        /// <summary>
        /// propertyValues goes straight to the converter. GetCreateInstanceSupported for the same
        /// type reports whether that converter supports creating instances.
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
        /// The other throwing methods call the provider's GetItem directly. This one goes through
        /// TryGetDefault and turns a failed lookup into an InvalidOperationException that names the
        /// type, so the caller gets either a converter or an exception.
        /// </summary>
        public static TypeConverter GetDefault(Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            TypeConverter converter;

            if (!TryGetDefault(destinationType, out converter))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "{0} does not support type '{1}'", typeof(SystemTypeConverter).FriendlyName(), destinationType));
            }

            return converter;
        }

        /// <summary>
        /// The converter is chosen by sourceType, while value is the instance whose properties are
        /// read.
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

        /// <summary>
        /// A converter that reports no property support may return null from GetProperties, so
        /// check this first for the same type.
        /// </summary>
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
        /// This overload returns ICollection, matching TypeConverter.GetStandardValues(). The
        /// context overload returns StandardValuesCollection. Both look up the converter by
        /// destinationType.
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
        /// Only meaningful when GetStandardValuesSupported returns true for the same type and
        /// context.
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

        public static bool IsValid(Type sourceType, object value)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }

            // value is not checked against sourceType here; only that type's converter judges it.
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
        /// Despite its name, this turns value into a string using sourceType's converter, and every
        /// TryConvertToString overload ends in one of the two TryConvertFrom overloads. sourceType
        /// is not null-checked, so a null type is passed to TryGetItem.
        /// </summary>
        public static bool TryConvertFrom(Type sourceType, object value, out string result)
        {
            // Assigned first because && short-circuits. If TryGetItem finds no converter, the
            // helper never runs and result must still hold a value, here null.
            result = null;

            TypeConverter typeConverter;
            return _TypeConverterProvider.TryGetItem(sourceType, out typeConverter) && TypeConverterHelper.TryConvertFrom<object>(value, typeConverter, out result);
        }

        public static bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Type sourceType, object value, out string result)
        {
            result = null;

            TypeConverter typeConverter;
            return _TypeConverterProvider.TryGetItem(sourceType, out typeConverter) && TypeConverterHelper.TryConvertFrom<object>(context, culture, value, typeConverter, out result);
        }

        /// <summary>
        /// The text-parsing chain runs TryConvertFromInvariantString to TryConvertFromString to
        /// TryConvertTo. Each step fixes a culture or context until the destination type's
        /// converter does the parsing.
        /// </summary>
        public static bool TryConvertFromInvariantString(string text, Type destinationType, out object result)
        {
            return TryConvertFromString(null, CultureInfo.InvariantCulture, text, destinationType, out result);
        }

        public static bool TryConvertFromInvariantString(ITypeDescriptorContext context, string text, Type destinationType, out object result)
        {
            return TryConvertFromString(context, CultureInfo.InvariantCulture, text, destinationType, out result);
        }

        public static bool TryConvertFromString(string text, Type destinationType, out object result)
        {
            // Passes a null culture, whereas the context overload passes CurrentCulture, so the
            // culture used here is whatever the helper and converter choose for null.
            return TryConvertFromString(null, null, text, destinationType, out result);
        }

        public static bool TryConvertFromString(ITypeDescriptorContext context, string text, Type destinationType, out object result)
        {
            return TryConvertFromString(context, CultureInfo.CurrentCulture, text, destinationType, out result);
        }

        public static bool TryConvertFromString(ITypeDescriptorContext context, CultureInfo culture, string text, Type destinationType, out object result)
        {
            // Parsing text is the TryConvertTo path, which looks up the converter by
            // destinationType.
            return TryConvertTo(context, culture, text, destinationType, out result);
        }

        /// <summary>
        /// This overload does not delegate to the five-argument one. It calls the helper's overload
        /// that takes no context or culture.
        /// </summary>
        public static bool TryConvertTo(string value, Type destinationType, out object result)
        {
            result = null;

            TypeConverter typeConverter;
            return _TypeConverterProvider.TryGetItem(destinationType, out typeConverter) && TypeConverterHelper.TryConvertTo<object>(value, typeConverter, out result);
        }

        public static bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, Type destinationType, out object result)
        {
            result = null;

            TypeConverter typeConverter;
            return _TypeConverterProvider.TryGetItem(destinationType, out typeConverter) && TypeConverterHelper.TryConvertTo<object>(context, culture, value, typeConverter, out result);
        }

        public static bool TryConvertToInvariantString(Type sourceType, object value, out string result)
        {
            return TryConvertToString(null, CultureInfo.InvariantCulture, sourceType, value, out result);
        }

        public static bool TryConvertToInvariantString(ITypeDescriptorContext context, Type sourceType, object value, out string result)
        {
            return TryConvertToString(context, CultureInfo.InvariantCulture, sourceType, value, out result);
        }

        /// <summary>
        /// Forwards to TryConvertFrom, which looks up the source type's converter and produces the
        /// string.
        /// </summary>
        public static bool TryConvertToString(ITypeDescriptorContext context, CultureInfo culture, Type sourceType, object value, out string result)
        {
            return TryConvertFrom(context, culture, sourceType, value, out result);
        }

        public static bool TryConvertToString(Type sourceType, object value, out string result)
        {
            return TryConvertToString(null, CultureInfo.CurrentCulture, sourceType, value, out result);
        }

        public static bool TryConvertToString(ITypeDescriptorContext context, Type sourceType, object value, out string result)
        {
            return TryConvertToString(context, CultureInfo.CurrentCulture, sourceType, value, out result);
        }

        /// <summary>
        /// GetDefault relies on this lookup. On failure, result holds whatever TryGetItem leaves in
        /// it.
        /// </summary>
        public static bool TryGetDefault(Type value, out TypeConverter result)
        {
            return _TypeConverterProvider.TryGetItem(value, out result);
        }
    }
}
