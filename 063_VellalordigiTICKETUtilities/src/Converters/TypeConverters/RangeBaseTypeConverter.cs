/*
 * Converts RangeBase<T> to text through its ToString and back through RangeBase<T>.TryParse.
 * Context and culture are ignored in both directions. A shared instance is exposed as Default.
 */
using System;
using Vellalor.digiTICKET.Utilities.Collections;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    /// <summary>
    /// A type converter for <see cref="Vellalor.digiTICKET.Utilities.Collections.RangeBase{T}"/>.
    /// </summary>
    public class RangeBaseTypeConverter<T> : CustomTypeConverter<RangeBase<T>> where T : IComparable<T>, IEquatable<T>
    {
        /// <summary>
        /// A null range yields a null result and returns false.
        /// </summary>
        public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, RangeBase<T> value, out string result)
        {
            result = null;
            if (value != null)
                result = value.ToString();
            return (result != null);
        }

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out RangeBase<T> result)
        {
            return RangeBase<T>.TryParse(value, out result);
        }

        /// <summary>
        /// Hides the base Default with one instance per closed T, created by the static field
        /// initializer.
        /// </summary>
        public new static RangeBaseTypeConverter<T> Default
        {
            get { return _Default; }
        }

        private static RangeBaseTypeConverter<T> _Default = new RangeBaseTypeConverter<T>();
    }
}
