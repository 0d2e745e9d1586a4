#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;

#endregion

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>
    /// Type converter for `Array`s
    /// </summary>
    /// <typeparam name="T">
    /// Type of value converted in the array.
    /// </typeparam>
    public class ArrayTypeConverter<T> : CustomTypeConverter<T[]>
    {
        #region Fields

        /// <summary>
        /// Converts each element; never null because the constructor refuses null.
        /// </summary>
        private readonly TypeConverter _Converter;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CustomTypeConverter{T}"/> class.
        /// </summary>
        /// <param name="converter">
        /// The <see cref="TypeConverter"/> used to convert <typeparamref name="T"/>
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="converter"/> is <c>null</c>.
        /// </exception>
        public ArrayTypeConverter([NotNull] TypeConverter converter)
        {
            if (converter == null) throw new ArgumentNullException("converter");
            _Converter = converter;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:CustomTypeConverter{T}"/> class.
        /// </summary>
        public ArrayTypeConverter()
            : this(SystemTypeConverter<T>.Default)
        {
        }

        #endregion
        #region Methods

        /// <summary>
        /// Attempt to convert the specified <see cref="T:CustomTypeConverter{T}.Value"/> from <see cref="T[]"/> 
        /// to <see cref="System.String"/>.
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
        /// The result of the conversion, if the source list could be successfully converted, otherwise <c>null</c>.
        /// </param>
        /// <returns>
        /// <c>true</c> if the source string successfully converted, <c>false</c> otherwise.
        /// </returns>
        public override bool TryConvertFrom(ITypeDescriptorContext context,
                                            System.Globalization.CultureInfo culture,
                                            T[] value,
                                            out string result)
        {
            // The whole list format is handled by EnumerableTypeConverter, so this class only
            // fixes the element converter and the array shape.
            return EnumerableTypeConverter<T>.TryConvert(context,
                                                         culture,
                                                         value,
                                                         _Converter,
                                                         out result);
        }

        /// <summary>
        /// Attempt to convert the specified <see cref="T:CustomTypeConverter{T}.Value"/> from 
        /// <see cref="System.String"/> to <see cref="T[]"/>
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
        /// The result of the conversion, if the source could be successfully converted, otherwise <c>null</c>.
        /// </param>
        /// <returns>
        /// <c>true</c> if the source successfully converted, <c>false</c> otherwise.
        /// </returns>
        public override bool TryConvertTo(ITypeDescriptorContext context,
                                          System.Globalization.CultureInfo culture,
                                          string value,
                                          out T[] result)
        {
            IEnumerable<T> tmpResult;
            // A failed conversion gives a null array, and the return value is taken from that null
            // check rather than from the conversion call.
            result = EnumerableTypeConverter<T>.TryConvert(context,
                                                           culture,
                                                           value,
                                                           _Converter,
                                                           out tmpResult)
                         ? tmpResult.ToArray()
                         : null;
            return !Equals(result, null);
        }

        /// <summary>
        /// Attempt to create an <see cref="ArrayTypeConverter{T}"/> bound to a <see cref="TypeConverter"/>
        /// that is capable of converting <typeparamref name="T"/>.
        /// </summary>
        /// <param name="result">
        /// The newly created <see cref="ArrayTypeConverter{T}"/> if a proper <see cref="TypeConverter"/> could
        /// be determined, otherwise <c>null</c>.
        /// </param>
        /// <returns>
        /// <c>true</c> if a suitable <see cref="ArrayTypeConverter{T}"/> could be created, <c>false</c> otherwise.
        /// </returns>
        public static bool TryCreate(out TypeConverter result)
        {
            result = null;
            TypeConverter converter;
            // Fails when no default converter is known for T, in which case no array converter is
            // created.
            if (SystemTypeConverter.TryGetDefault(typeof(T), out converter))
                result = new ArrayTypeConverter<T>(converter);
            return !Equals(result, null);
        }

        #endregion
    }
}
