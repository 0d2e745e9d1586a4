using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>
    /// A type converter that will convert <see cref="Range{T}"/> objects
    /// to and from String values.
    /// </summary>
    internal class RangeTypeConverter<T> : CustomTypeConverter<Range<T>>
        where T : IComparable<T>, IEquatable<T>
    {
        /// <summary>
        /// Each closed generic type has its own copy, so the lookup runs once per T and is then
        /// cached.
        /// </summary>
        private static Func<T, T> _GetNextDelegate;

        private static Func<T, T> _GetPreviousDelegate;

        private static Func<T, T> GetNextDelegate
        {
            get
            {
                if (_GetNextDelegate == null)
                {
                    MethodInfo method;
                    // Finds the private int or DateTime overload whose return type is T; any other
                    // T has no match and throws NotSupportedException.
                    if (!typeof(RangeTypeConverter<T>).GetMember(
                            "GetNext",
                            MemberTypes.Method,
                            (BindingFlags.NonPublic | BindingFlags.Static))
                        .Cast<MethodInfo>()
                        .TryGetFirst(x => (x.ReturnType == typeof(T)), out method))
                    {
                        throw new NotSupportedException(
                            String.Format(CultureInfo.InvariantCulture,
                                          "Range does not support type '{0}'",
                                          typeof(T).Name));
                    }
                    else
                    {
                        // Binds the static overload as an open delegate, so the public GetNext
                        // call does no further reflection.
                        _GetNextDelegate = Delegate.CreateDelegate(typeof(Func<T, T>), null, method) as Func<T, T>;
                    }
                }
                return _GetNextDelegate;
            }
        }

        private static Func<T, T> GetPreviousDelegate
        {
            get
            {
                // Same lookup as GetNextDelegate, but for the GetPrevious overloads.
                if (_GetPreviousDelegate == null)
                {
                    MethodInfo method;
                    if (!typeof(RangeTypeConverter<T>).GetMember(
                            "GetPrevious",
                            MemberTypes.Method,
                            (BindingFlags.NonPublic | BindingFlags.Static))
                        .Cast<MethodInfo>()
                        .TryGetFirst(x => (x.ReturnType == typeof(T)), out method))
                    {
                        throw new NotSupportedException(
                            String.Format(CultureInfo.InvariantCulture,
                                          "Range does not support type '{0}'",
                                          typeof(T).Name));
                    }
                    else
                    {
                        _GetPreviousDelegate = Delegate.CreateDelegate(typeof(Func<T, T>), null, method) as Func<T, T>;
                    }
                }
                return _GetPreviousDelegate;
            }
        }

        internal static int GetNext(int value) { return (value + 1); }

        /// <summary>
        /// For dates the step is one whole day, so 2020-03-01 10:00 gives 2020-03-02 10:00.
        /// </summary>
        internal static DateTime GetNext(DateTime value) { return value.AddDays(1.0); }
        /// <summary>Gets the "next" value in a sequence of valid value.</summary>
        /// <param name="value">The value to get the next value for.</param>
        /// <returns>The "next" value in a sequence of valid value.</returns>
        public static T GetNext(T value)
        {
            // Throws NotSupportedException on first use when T is neither int nor DateTime.
            return GetNextDelegate(value);
        }

        /// <summary>
        /// No overflow check here; under default unchecked arithmetic Int32.MinValue wraps round to
        /// Int32.MaxValue.
        /// </summary>
        internal static int GetPrevious(int value) { return (value - 1); }

        internal static DateTime GetPrevious(DateTime value) { return value.AddDays(-1.0); }
        /// <summary>Gets the "previous" value in a sequence of valid value.</summary>
        /// <param name="value">The value to get the previous value for.</param>
        /// <returns>The "previous" value in a sequence of valid value.</returns>
        public static T GetPrevious(T value)
        {
            return GetPreviousDelegate(value);
        }

        public static bool TryConvert(String value, out Range<T> result)
        {
            return Range<T>.TryParse(value, out result);
        }

        /// <summary>
        /// A null range gives a null result and false, not an empty string.
        /// </summary>
        public static bool TryConvert(Range<T> value, out String result)
        {
            result = ((value == null) ? null : value.ToString());
            return (result != null);
        }

        /// <summary>Tries to convert the specified value to a <see cref="System.String"/>.</summary>
        /// <param name="context">The context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The converted value.</param>
        /// <returns>True if the conversion succeeded, false otherwise.</returns>
        public override bool TryConvertFrom(ITypeDescriptorContext context,
                                            CultureInfo culture,
                                            Range<T> value,
                                            out String result)
        {
            return TryConvert(value, out result);
        }

        /// <summary>Tries to convert the specified value from a <see cref="System.String"/>.</summary>
        /// <param name="context">The context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The converted value.</param>
        /// <returns>True if the conversion succeeded, false otherwise.</returns>
        public override bool TryConvertTo(ITypeDescriptorContext context,
                                          CultureInfo culture,
                                          String value,
                                          out Range<T> result)
        {
            return TryConvert(value, out result);
        }
    }
}
