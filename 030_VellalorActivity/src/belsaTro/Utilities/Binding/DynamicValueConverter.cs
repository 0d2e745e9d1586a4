/*
 * Builds IValueConverter instances from delegates. Every Create overload ends in one of two
 * private adapters. DynamicConverter passes only the value to its delegates, while
 * DynamicConverterWithParameter also passes the converter parameter. The typed overloads wrap the
 * caller's delegates in lambdas that cast the incoming object to the declared type, so a value of
 * the wrong type fails with a cast exception at conversion time. Both adapters ignore the target
 * type and culture.
 */
using System;
using System.Globalization;
using Vellalor.Activity.belsaTro.System.Windows.Data;

namespace Vellalor.Activity.belsaTro.Utilities.Binding
{
    
    public static class DynamicValueConverter
    {
        private class DynamicConverter : IValueConverter
        {
            /// <summary>
            /// Either delegate may be null, in which case the matching method throws
            /// NotSupportedException.
            /// </summary>
            private readonly Func<object, object> _ConvertBackDelegate;
            private readonly Func<object, object> _ConvertDelegate;

            public DynamicConverter(Func<object, object> convertDelegate, Func<object, object> convertBackDelegate)
            {
                _ConvertDelegate = convertDelegate;
                _ConvertBackDelegate = convertBackDelegate;
            }

            #region IValueConverter Members

            /// <summary>
            /// targetType, parameter and culture are not passed on to the delegate.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (_ConvertDelegate == null) {
                    throw new NotSupportedException();
                }

                return _ConvertDelegate(value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (_ConvertBackDelegate == null) {
                    throw new NotSupportedException();
                }

                return _ConvertBackDelegate(value);
            }

            #endregion
        }

        private class DynamicConverterWithParameter : IValueConverter
        {
            private readonly Func<object, object, object> _ConvertBackDelegate;
            private readonly Func<object, object, object> _ConvertDelegate;

            public DynamicConverterWithParameter(Func<object, object, object> convertDelegate,
                                                 Func<object, object, object> convertBackDelegate)
            {
                _ConvertDelegate = convertDelegate;
                _ConvertBackDelegate = convertBackDelegate;
            }

            #region IValueConverter Members

            /// <summary>
            /// Only targetType and culture are dropped here. The parameter reaches the delegate as
            /// its second argument.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (_ConvertDelegate == null) {
                    throw new NotSupportedException();
                }

                return _ConvertDelegate(value, parameter);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (_ConvertBackDelegate == null) {
                    throw new NotSupportedException();
                }

                return _ConvertBackDelegate(value, parameter);
            }

            #endregion
        }

        public static IValueConverter Create(Func<object, object> convertDelegate)
        {
            // The null is cast so overload resolution picks the two-delegate object overload
            // rather than the one taking a parameter.
            return Create(convertDelegate, (Func<object, object>)null);
        }

        public static IValueConverter Create(Func<object, object> convertDelegate, Func<object, object> convertBackDelegate)
        {
            // Routes through the generic form with object for both types, so the casts there are
            // identity casts.
            return Create<object, object>(convertDelegate, convertBackDelegate);
        }

        public static IValueConverter Create(Func<object, object, object> convertDelegate)
        {
            return Create(convertDelegate, (Func<object, object, object>)null);
        }

        public static IValueConverter Create(Func<object, object, object> convertDelegate,
                                             Func<object, object, object> convertBackDelegate)
        {
            return Create<object, object, object>(convertDelegate, convertBackDelegate);
        }

        public static IValueConverter Create<TFrom>(Func<TFrom, object> convertDelegate)
        {
            // The null is typed Func<object, TFrom> to match the back delegate of the two-argument
            // overload below.
            return Create<TFrom>(convertDelegate, (Func<object, TFrom>)null);
        }

        public static IValueConverter Create<TFrom>(Func<TFrom, object> convertDelegate,
                                                    Func<object, TFrom> convertBackDelegate)
        {
            // The back delegate already takes object, so it is called without a cast. Only the
            // forward value is cast to TFrom.
            return new DynamicConverter(
                x => convertDelegate((TFrom)x),
                x => convertBackDelegate(x));
        }

        public static IValueConverter Create<TFrom, TTo>(Func<TFrom, TTo> convertDelegate)
        {
            return Create(convertDelegate, (Func<TTo, TFrom>)null);
        }

        public static IValueConverter Create<TFrom, TTo>(Func<TFrom, TTo> convertDelegate, Func<TTo, TFrom> convertBackDelegate)
        {
            // Each lambda casts before calling. With Create<int, string>, a boxed 5 reaches
            // convertDelegate as 5, while passing a string to Convert throws InvalidCastException.
            return new DynamicConverter(
                x => convertDelegate((TFrom)x),
                x => convertBackDelegate((TTo)x));
        }

        public static IValueConverter Create<TFrom, TParameter, TTo>(Func<TFrom, TParameter, TTo> convertDelegate)
        {
            return Create(convertDelegate, (Func<TTo, TParameter, TFrom>)null);
        }

        public static IValueConverter Create<TFrom, TParameter, TTo>(Func<TFrom, TParameter, TTo> convertDelegate,
                                                                     Func<TTo, TParameter, TFrom> convertBackDelegate)
        {
            // Both the value and the parameter are cast, so ConverterParameter must be a
            // TParameter (or null for a reference type) or the call throws.
            return new DynamicConverterWithParameter((x, y) => convertDelegate((TFrom)x, (TParameter)y),
                                                     (x, y) => convertBackDelegate((TTo)x, (TParameter)y));
        }
    }
}
