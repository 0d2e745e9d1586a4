/*
 * Picks WPF IValueConverter instances for binding paths. Parameter-typed targets get a converter
 * that maps between Parameter objects and their keys within one category, and string targets get
 * none. Every other target type gets a converter built on that type's TypeConverter. GetConverter
 * is the entry point: it inspects the path's target type and, for parameters, the last property in
 * the path to find the category. ToStringValueConverter instances are cached per type in a locked
 * static dictionary, so repeated lookups for one type return the same object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Utilities.Binding.DataPaths;
using Vellalor.digiTICKET.Utilities.Converters;

namespace Vellalor.digiTICKET.Modules.InputElements
{
    public static class ValueConverter
    {
        #region Methods

        public static IValueConverter Default<TInput, TOutput>()
        {
            return Default(typeof(TInput), typeof(TOutput));
        }

        /// <summary>
        /// Both type arguments are ignored, and every caller receives the same
        /// SystemTypeValueConverter.Default instance.
        /// </summary>
        public static IValueConverter Default(Type inputType, Type outputType)
        {
            return SystemTypeValueConverter.Default;
        }

        public static IValueConverter GetConverter(IDataBindingPath path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            // The category comes from the final segment of the path, which is the property that
            // holds the Parameter, identified by its source type and name.
            if (path.TargetType == typeof(Parameter))
            {
                var property = path[path.Count - 1];
                var category = Parameter.GetParameterCategory(property.SourceType, property.Name);

                return new ParameterConverter(category);
            }
            if (path.TargetType == typeof(string))
            {
                // A null return means no converter is applied for string targets.
                return null;
            }
            return ToStringValueConverter.GetConverter(path.TargetType);
        }


        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Converts a Parameter to its Key for display, and converts a key string back to the
        /// Parameter looked up in the stored category. Values already in the target form pass
        /// through unchanged.
        /// </summary>
        private class ParameterConverter : IValueConverter
        {
            #region Fields

            private readonly string _ParameterCategory;

            #endregion Fields

            #region Constructors

            /// <summary>
            /// These two constructors read the category from a ParameterCategoryAttribute that must
            /// be declared directly on the property or type, because inherited attributes are not
            /// searched.
            /// </summary>
            public ParameterConverter(PropertyInfo property) : this(property.GetCustomAttribute<ParameterCategoryAttribute>(false).Category) { }
            public ParameterConverter(Type type) : this(type.GetCustomAttribute<ParameterCategoryAttribute>(false).Category) { }
            public ParameterConverter(string parameterCategory)
            {
                _ParameterCategory = parameterCategory;
            }

            #endregion Constructors

            #region Methods

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value == null) return null;

                var parameterValue = value as Parameter;
                if (parameterValue != null) return parameterValue.Key;

                var stringValue = value as string;
                if (stringValue != null) return stringValue;

                // Any value that is not null, not a Parameter and not a string is rejected with an
                // InvalidOperationException.
                throw new InvalidOperationException(String.Format("Unable to convert value \"{0}\" to parameter", value));
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value == null) return null;

                var stringValue = value as string;
                // An empty string clears the value to null instead of looking up an empty key. Any
                // other string, such as "X", becomes Parameter.Lookup(category, "X").
                if (stringValue != null) return stringValue == string.Empty ? null : Parameter.Lookup(_ParameterCategory, stringValue);

                var parameterValue = value as Parameter;
                if (parameterValue != null) return parameterValue;

                throw new InvalidOperationException(String.Format("Unable to convert value \"{0}\" to parameter", value));
            }

            #endregion Methods
        }

        /// <summary>
        /// Wraps the default TypeConverter for one source type, turning values into strings with
        /// ConvertToString and strings back with ConvertFromString. Instances are created only
        /// through GetConverter.
        /// </summary>
        private class ToStringValueConverter : IValueConverter<object, string>
        {
            #region Constructors

            private ToStringValueConverter(Type sourceType)
            {
                _TypeConverter = SystemTypeConverter.GetDefault(sourceType);
            }

            #endregion Constructors

            #region Fields

            private TypeConverter _TypeConverter;

            #endregion Fields

            #region Methods

            public object ConvertBack(string value, Type targetType, object parameter, CultureInfo culture) {
                return _TypeConverter.ConvertFromString(value);
            }

            public string Convert(object value, Type targetType, object parameter, CultureInfo culture) {
                return _TypeConverter.ConvertToString(value);
            }

            object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return Convert(value, targetType, parameter, culture);
            }

            /// <summary>
            /// The untyped ConvertBack calls ConvertFrom rather than ConvertFromString, so it
            /// accepts any input the TypeConverter supports, not only strings.
            /// </summary>
            object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return _TypeConverter.ConvertFrom(value);
            }

            private static object _ConvertersLock = new object();
            private static readonly Dictionary<Type, IValueConverter> _Converters = new Dictionary<Type, IValueConverter>();

            public static IValueConverter GetConverter(Type type)
            {
                IValueConverter result;
                // The lock covers lookup and insertion together, so two threads asking for the
                // same type cannot both insert it and make Dictionary.Add throw on the duplicate
                // key.
                lock (_ConvertersLock)
                {
                    if (!_Converters.TryGetValue(type, out result))
                    {
                        result = new ToStringValueConverter(type);
                        _Converters.Add(type, result);
                    }
                }
                return result;
            }

            #endregion Methods
        }

        /// <summary>
        /// Shows a null or empty string as the literal "NA" and turns "NA" back into null, while
        /// other strings pass through in both directions. A non-string value becomes "NA" on
        /// Convert and null on ConvertBack.
        /// </summary>
        private class EmptyIsNaValueConverter : IValueConverter
        {
            #region Properties

            public static readonly EmptyIsNaValueConverter Default = new EmptyIsNaValueConverter();

            #endregion Properties

            #region Methods

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                var stringValue = value as string;
                return string.IsNullOrEmpty(stringValue) ? "NA" : stringValue;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                var stringValue = value as string;
                return (stringValue == "NA") ? null : stringValue;
            }

            #endregion Methods
        }

        #endregion Nested Types
    }
}
