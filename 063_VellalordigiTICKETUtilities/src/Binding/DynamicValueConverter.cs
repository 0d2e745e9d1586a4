using System;
using System.Globalization;
using System.Windows.Data;

namespace Vellalor.digiTICKET.Utilities.Binding
{
    /// <summary>
    /// Provides static methods that provide <see cref="IValueConverter">value converters</see> that use
    /// specified delegates to perform the conversions.
    /// </summary>
    public static class DynamicValueConverter
    {
        // Nested Types
        private class DynamicConverter : IValueConverter
        {
            // Fields
            private readonly Func<Object, Object> _ConvertBackDelegate;
            /// <summary>
            /// Either delegate may be null; the converter then supports only one direction.
            /// </summary>
            private readonly Func<Object, Object> _ConvertDelegate;

            // Constructors
            public DynamicConverter(Func<Object, Object> convertDelegate, Func<Object, Object> convertBackDelegate)
            {
                // The delegates are stored as given, and null is accepted on purpose, as a one-way
                // marker.
                _ConvertDelegate = convertDelegate;
                _ConvertBackDelegate = convertBackDelegate;
            }

            // IValueConverter Members
            public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                // A missing convert delegate is reported as NotSupportedException, the exception
                // binding expects for an unsupported direction.
                if (_ConvertDelegate == null)
                { throw new NotSupportedException(); }
                // The target type, parameter and culture are not passed on; the delegate sees only
                // the value.
                return _ConvertDelegate(value);
            }

            /// <summary>
            /// This is called by two-way bindings when the target pushes a value back.
            /// </summary>
            public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                // Creating a converter with only a convert delegate makes this direction throw for
                // every call.
                if (_ConvertBackDelegate == null)
                { throw new NotSupportedException(); }
                // A converted-back value goes straight to the source, with no type check here.
                return _ConvertBackDelegate(value);
            }
        }

        /// <summary>
        /// This converter works like DynamicConverter but also passes the binding's
        /// ConverterParameter to both delegates.
        /// </summary>
        private class DynamicConverterWithParameter : IValueConverter
        {
            // Fields
            private readonly Func<Object, Object, Object> _ConvertBackDelegate;
            /// <summary>
            /// Null is allowed for either delegate, so one direction can be left unsupported.
            /// </summary>
            private readonly Func<Object, Object, Object> _ConvertDelegate;

            // Constructors
            public DynamicConverterWithParameter(Func<Object, Object, Object> convertDelegate, Func<Object, Object, Object> convertBackDelegate)
            {
                // The delegates are kept as passed; the typed overloads wrap them before they get
                // here.
                _ConvertDelegate = convertDelegate;
                _ConvertBackDelegate = convertBackDelegate;
            }

            // IValueConverter Members
            public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                // A null delegate means this direction is not supported.
                if (_ConvertDelegate == null)
                { throw new NotSupportedException(); }
                // The parameter is passed exactly as the binding supplied it; it may be null when
                // none is set.
                return _ConvertDelegate(value, parameter);
            }

            /// <summary>
            /// The reverse direction also receives the parameter, so both directions can depend on
            /// it.
            /// </summary>
            public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                // A one-way converter throws here rather than returning a fallback value.
                if (_ConvertBackDelegate == null)
                { throw new NotSupportedException(); }
                // Culture and target type are not used.
                return _ConvertBackDelegate(value, parameter);
            }
        }

        // Static Methods
        /// <summary>
        /// Creates a <see cref="IValueConverter">value converter</see> using the specified
        /// delegate.
        /// </summary>
        /// <param name="convertDelegate">
        /// The delegate to use to convert values.
        /// </param>
        /// <returns>
        /// The created <see cref="IValueConverter">value converter</see>.
        /// </returns>
        public static IValueConverter Create(Func<Object, Object> convertDelegate)
        { return Create<Object, Object>(convertDelegate); }

        /// <summary>
        /// Creates a <see cref="IValueConverter">value converter</see> using the specified
        /// delegates.
        /// </summary>
        /// <param name="convertDelegate">
        /// The delegate to use to convert values.
        /// </param>
        /// <param name="convertBackDelegate">
        /// The delegate to use to convert values back to their pre-converted state.
        /// </param>
        /// <returns>
        /// The created <see cref="IValueConverter">value converter</see>.
        /// </returns>
        public static IValueConverter Create(Func<Object, Object> convertDelegate, Func<Object, Object> convertBackDelegate)
        { return Create<Object, Object>(convertDelegate, convertBackDelegate); }

        /// <summary>
        /// Creates a <see cref="IValueConverter">value converter</see> using the specified
        /// delegate.
        /// </summary>
        /// <param name="convertDelegate">
        /// The delegate to use to convert values.
        /// </param>
        /// <returns>
        /// The created <see cref="IValueConverter">value converter</see>.
        /// </returns>
        public static IValueConverter Create(Func<Object, Object, Object> convertDelegate)
        { return Create<Object, Object, Object>(convertDelegate); }

        /// <summary>
        /// Creates a <see cref="IValueConverter">value converter</see> using the specified
        /// delegates.
        /// </summary>
        /// <param name="convertDelegate">
        /// The delegate to use to convert values.
        /// </param>
        /// <param name="convertBackDelegate">
        /// The delegate to use to convert values back to their pre-converted state.
        /// </param>
        /// <returns>
        /// The created <see cref="IValueConverter">value converter</see>.
        /// </returns>
        public static IValueConverter Create(Func<Object, Object, Object> convertDelegate, Func<Object, Object, Object> convertBackDelegate)
        { return Create<Object, Object, Object>(convertDelegate, convertBackDelegate); }

        /// <summary>
        /// Creates a <see cref="IValueConverter">value converter</see> using the specified
        /// delegate.
        /// </summary>
        /// <typeparam name="TFrom">The type of item to convert from.</typeparam>
        /// <param name="convertDelegate">
        /// The delegate to use to convert values.
        /// </param>
        /// <returns>
        /// The created <see cref="IValueConverter">value converter</see>.
        /// </returns>
        public static IValueConverter Create<TFrom>(Func<TFrom, Object> convertDelegate)
        { return Create(convertDelegate, null); }

        /// <summary>
        /// Creates a <see cref="IValueConverter">value converter</see> using the specified
        /// delegates.
        /// </summary>
        /// <typeparam name="TFrom">The type of item to convert from.</typeparam>
        /// <param name="convertDelegate">
        /// The delegate to use to convert values.
        /// </param>
        /// <param name="convertBackDelegate">
        /// The delegate to use to convert values back to their pre-converted state.
        /// </param>
        /// <returns>
        /// The created <see cref="IValueConverter">value converter</see>.
        /// </returns>
        public static IValueConverter Create<TFrom>(Func<TFrom, Object> convertDelegate, Func<Object, TFrom> convertBackDelegate)
        {
            // Both lambdas are always created, even when convertBackDelegate is null. A null
            // delegate is therefore not seen by the null check in ConvertBack. The cast to TFrom
            // throws InvalidCastException when the bound value is of another type, or is null and
            // TFrom is a value type.
            return new DynamicConverter(x => convertDelegate((TFrom)x), x => convertBackDelegate(x));
        }

        /// <summary>
        /// Creates a <see cref="IValueConverter">value converter</see> using the specified
        /// delegate.
        /// </summary>
        /// <typeparam name="TFrom">The type of item to convert from.</typeparam>
        /// <typeparam name="TTo">The type of item to convert to.</typeparam>
        /// <param name="convertDelegate">
        /// The delegate to use to convert values.
        /// </param>
        /// <returns>
        /// The created <see cref="IValueConverter">value converter</see>.
        /// </returns>
        public static IValueConverter Create<TFrom, TTo>(Func<TFrom, TTo> convertDelegate)
        { return Create(convertDelegate, null); }

        /// <summary>
        /// Creates a <see cref="IValueConverter">value converter</see> using the specified
        /// delegates.
        /// </summary>
        /// <typeparam name="TFrom">The type of item to convert from.</typeparam>
        /// <typeparam name="TTo">The type of item to convert to.</typeparam>
        /// <param name="convertDelegate">
        /// The delegate to use to convert values.
        /// </param>
        /// <param name="convertBackDelegate">
        /// The delegate to use to convert values back to their pre-converted state.
        /// </param>
        /// <returns>
        /// The created <see cref="IValueConverter">value converter</see>.
        /// </returns>
        public static IValueConverter Create<TFrom, TTo>(Func<TFrom, TTo> convertDelegate, Func<TTo, TFrom> convertBackDelegate)
        {
            // Same wrapping as above: each direction casts its input and then calls the typed
            // delegate, so a mismatched binding value fails at the cast.
            return new DynamicConverter(x => convertDelegate((TFrom)x), x => convertBackDelegate((TTo)x));
        }

        /// <summary>
        /// Creates a <see cref="IValueConverter">value converter</see> using the specified
        /// delegate.
        /// </summary>
        /// <typeparam name="TFrom">The type of item to convert from.</typeparam>
        /// <typeparam name="TParameter">The type of the parameter.</typeparam>
        /// <typeparam name="TTo">The type of item to convert to.</typeparam>
        /// <param name="convertDelegate">
        /// The delegate to use to convert values.
        /// </param>
        /// <returns>
        /// The created <see cref="IValueConverter">value converter</see>.
        /// </returns>
        public static IValueConverter Create<TFrom, TParameter, TTo>(Func<TFrom, TParameter, TTo> convertDelegate)
        { return Create(convertDelegate, null); }

        /// <summary>
        /// Creates a <see cref="IValueConverter">value converter</see> using the specified
        /// delegates.
        /// </summary>
        /// <typeparam name="TFrom">The type of item to convert from.</typeparam>
        /// <typeparam name="TParameter">The type of the parameter.</typeparam>
        /// <typeparam name="TTo">The type of item to convert to.</typeparam>
        /// <param name="convertDelegate">
        /// The delegate to use to convert values.
        /// </param>
        /// <param name="convertBackDelegate">
        /// The delegate to use to convert values back to their pre-converted state.
        /// </param>
        /// <returns>
        /// The created <see cref="IValueConverter">value converter</see>.
        /// </returns>
        public static IValueConverter Create<TFrom, TParameter, TTo>(Func<TFrom, TParameter, TTo> convertDelegate, Func<TTo, TParameter, TFrom> convertBackDelegate)
        {
            // The parameter is cast as well, so a ConverterParameter that is not a TParameter
            // throws on either direction. A null parameter works only when TParameter is a
            // reference or nullable type.
            return new DynamicConverterWithParameter(
                (x, y) => convertDelegate((TFrom)x, (TParameter)y),
                (x, y) => convertBackDelegate((TTo)x, (TParameter)y));
        }
    }
}
