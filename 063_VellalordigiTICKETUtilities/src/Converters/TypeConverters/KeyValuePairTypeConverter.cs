#region Using Directives

using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

#endregion

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>
    /// Type converter for <see cref="KeyValuePair{TKey, TValue}"/>
    /// </summary>
    /// <typeparam name="TKey">
    /// Type of key for the key-value-pair
    /// </typeparam>
    /// <typeparam name="TValue">
    /// Type of value for the key-value-pair
    /// </typeparam>
    /// <seealso cref="CustomTypeConverter{T}"/>
    /// <seealso cref="KeyValuePair{TKey, TValue}"/>
    public class KeyValuePairTypeConverter<TKey, TValue> : CustomTypeConverter<KeyValuePair<TKey, TValue>>
    {
        #region Fields

        private const char END_DELIMITER = ')';
        private const char ESCAPE_CHAR = '\\';
        private const char ITEM_DELIMITER = ',';
        private const char START_DELIMITER = '(';

        /// <summary>
        /// Key and value text are escaped against all three delimiters so that a comma or
        /// parenthesis inside either one cannot end the item early.
        /// </summary>
        private static readonly char[] _Delimiters = { START_DELIMITER, ITEM_DELIMITER, END_DELIMITER };

        private TypeConverter _KeyConverter;
        private TypeConverter _ValueConverter;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyValuePairTypeConverter{TKey, TValue}"/> class.
        /// </summary>
        public KeyValuePairTypeConverter()
            : this(SystemTypeConverter<TKey>.Default, SystemTypeConverter<TValue>.Default)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyValuePairTypeConverter{TKey, TValue}"/> class.
        /// </summary>
        /// <param name="keyConverter">
        /// Type converter for <typeparamref name="TKey"/>
        /// </param>
        /// <param name="valueConverter">
        /// Type converter for <typeparamref name="TValue"/>
        /// </param>
        public KeyValuePairTypeConverter(TypeConverter keyConverter, TypeConverter valueConverter)
        {
            _KeyConverter = keyConverter;
            _ValueConverter = valueConverter;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Attempt to convert the specified <see cref="CustomTypeConverter{T}.Value"/> from 
        /// <see cref="KeyValuePair{TKey, TValue}"/> to <see cref="System.String"/>.
        /// </summary>
        /// <param name="context">
        /// Optional context information for the method
        /// </param>
        /// <param name="culture">
        /// Information about the current culture, if <c>null</c> then this information should be gathered 
        /// from the <see cref="CultureInfo.CurrentCulture"/>
        /// </param>
        /// <param name="value">
        /// Source value to convert.
        /// </param>
        /// <param name="result">
        /// The result of the conversion, if the source list could be successfully converted, otherwise 
        /// <c>null</c>.
        /// </param>
        /// <returns>
        /// <c>true</c> if the source string successfully converted, <c>false</c> otherwise.
        /// </returns>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, KeyValuePair<TKey, TValue> value, out string result)
        {
            // DECLARATIONS
            var success = false;
            // Stays null when either the key or the value fails to convert.
            result = null;
            string key, val;

            // CONVERT
            if (TypeConverterHelper.TryConvertFrom(context,
                                                   culture,
                                                   value.Key,
                                                   _KeyConverter,
                                                   out key) &&
                TypeConverterHelper.TryConvertFrom(context,
                                                   culture,
                                                   value.Value,
                                                   _ValueConverter,
                                                   out val))
            {
                // Produces "(key,value)", for example a pair of 1 and "a,b" becomes "(1,a\,b)"
                // with the embedded comma escaped.
                result = string.Format("{0}{1}{2}{3}{4}",
                                       START_DELIMITER,
                                       TypeConverterHelper.Encode(key, _Delimiters, ESCAPE_CHAR),
                                       ITEM_DELIMITER,
                                       TypeConverterHelper.Encode(val, _Delimiters, ESCAPE_CHAR),
                                       END_DELIMITER);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Attempt to convert the specified <see cref="CustomTypeConverter{T}.Value"/> from 
        /// <see cref="System.String"/> to <see cref="KeyValuePair{TKey, TValue}"/>
        /// </summary>
        /// <param name="context">
        /// Optional context information for the method
        /// </param>
        /// <param name="culture">
        /// Information about the current culture, if <c>null</c> then this information should be gathered 
        /// from the <see cref="CultureInfo.CurrentCulture"/>
        /// </param>
        /// <param name="value">
        /// Source value to convert.
        /// </param>
        /// <param name="result">
        /// The result of the conversion, if the source could be successfully converted, otherwise 
        /// <c>null</c>.
        /// </param>
        /// <returns>
        /// <c>true</c> if the source successfully converted, <c>false</c> otherwise.
        /// </returns>
        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out KeyValuePair<TKey, TValue> result)
        {
            // DECLARATIONS
            var success = false;
            // Stays the default pair on every failure path, including null, empty or badly started
            // text.
            result = default(KeyValuePair<TKey, TValue>);

            // CONVERT
            if (!string.IsNullOrEmpty(value) &&
                value.Length > 3 &&
                value[0] == START_DELIMITER)
            {
                // Parsing starts after the opening parenthesis; each decode moves i past the item
                // it read and its delimiter.
                var i = 1;
                string tmpKey;
                TKey key;
                string tmpVal;
                TValue val;
                if (TypeConverterHelper.TryDecode(value, ref i, value.Length - i, _Delimiters, ESCAPE_CHAR, out tmpKey) &&
                    TypeConverterHelper.TryConvertTo(context, culture, tmpKey, _KeyConverter, out key) &&
                    !Equals(key, null) &&
                    TypeConverterHelper.TryDecode(value, ref i, value.Length - i, _Delimiters, ESCAPE_CHAR, out tmpVal) &&
                    TypeConverterHelper.TryConvertTo(context, culture, tmpVal, _ValueConverter, out val))
                {
                    // Only checked in debug builds; trailing text after the end delimiter is not
                    // rejected in release builds.
                    Debug.Assert(END_DELIMITER == value[i], "Should have finished with `END_DELIMITER`");
                    result = new KeyValuePair<TKey, TValue>(key, val);
                    success = true;
                }
            }

            return success;
        }

        #endregion
    }
}
