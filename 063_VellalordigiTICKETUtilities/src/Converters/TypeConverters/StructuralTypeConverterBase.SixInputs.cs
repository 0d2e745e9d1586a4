/*
 * Converts a composite TOut to and from one string by breaking it into six ordered parts.
 * TryGetTargetValues supplies the parts, which are boxed in order and formatted by the inherited
 * array-to-string conversion. In the other direction, the inherited parser yields an object array
 * whose elements are cast back by position and passed to TryCreateTarget. EnsureNamedValue's entry
 * order decides which position each part occupies.
 */
using System.ComponentModel;
using System.Globalization;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters {
	public abstract class StructuralTypeConverterBase<TIn1, TIn2, TIn3, TIn4, TIn5, TIn6, TOut> : StructuralTypeConverterBase<TOut> {
		/// <summary>
		/// Optional per-part converters. A null one is replaced by this.GetTypeConverter for that
		/// part's type.
		/// </summary>
		private TypeConverter _Value1TypeConverter;
		private TypeConverter _Value2TypeConverter;
		private TypeConverter _Value3TypeConverter;
		private TypeConverter _Value4TypeConverter;
		private TypeConverter _Value5TypeConverter;
		private TypeConverter _Value6TypeConverter;

		protected abstract string Value1Name { get; }
		protected abstract string Value2Name { get; }
		protected abstract string Value3Name { get; }
		protected abstract string Value4Name { get; }
		protected abstract string Value5Name { get; }
		protected abstract string Value6Name { get; }

		/// <summary>
		/// Rebuilds the target from six parsed parts. Returning false fails the parse.
		/// </summary>
		protected abstract bool TryCreateTarget(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5, TIn6 value6, out TOut result);
		/// <summary>
		/// Splits a target into six parts. Returning false fails formatting with a null string.
		/// </summary>
		protected abstract bool TryGetTargetValues(TOut value, out TIn1 value1, out TIn2 value2, out TIn3 value3, out TIn4 value4, out TIn5 value5, out TIn6 value6);

		/// <summary>
		/// With six nulls, each part uses whatever GetTypeConverter returns for its type.
		/// </summary>
		protected StructuralTypeConverterBase() : this(null, null, null, null, null, null) { }
		protected StructuralTypeConverterBase([CanBeNull] TypeConverter value1TypeConverter, [CanBeNull] TypeConverter value2TypeConverter, [CanBeNull] TypeConverter value3TypeConverter, [CanBeNull] TypeConverter value4TypeConverter, [CanBeNull] TypeConverter value5TypeConverter, [CanBeNull] TypeConverter value6TypeConverter) {
			_Value1TypeConverter = value1TypeConverter;
			_Value2TypeConverter = value2TypeConverter;
			_Value3TypeConverter = value3TypeConverter;
			_Value4TypeConverter = value4TypeConverter;
			_Value5TypeConverter = value5TypeConverter;
			_Value6TypeConverter = value6TypeConverter;
		}

		/// <summary>
		/// Creates the descriptors once, when the reference is null. Entry i describes value(i+1)
		/// with its name, its converter and default(TIn(i+1)).
		/// </summary>
		protected sealed override void EnsureNamedValue(ref NamedValue[] value) {
			if (value == null)
				value = new[] {
					new NamedValue(Value1Name, _Value1TypeConverter ?? this.GetTypeConverter<TIn1>(), default(TIn1)),
					new NamedValue(Value2Name, _Value2TypeConverter ?? this.GetTypeConverter<TIn2>(), default(TIn2)),
					new NamedValue(Value3Name, _Value3TypeConverter ?? this.GetTypeConverter<TIn3>(), default(TIn3)),
					new NamedValue(Value4Name, _Value4TypeConverter ?? this.GetTypeConverter<TIn4>(), default(TIn4)),
					new NamedValue(Value5Name, _Value5TypeConverter ?? this.GetTypeConverter<TIn5>(), default(TIn5)),
					new NamedValue(Value6Name, _Value6TypeConverter ?? this.GetTypeConverter<TIn6>(), default(TIn6)),
				};
		}

		public sealed override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, TOut value, out string result) {
			// Must be set before the short-circuiting && below, since the call that assigns it may
			// not run.
			result = null;

			TIn1 value1;
			TIn2 value2;
			TIn3 value3;
			TIn4 value4;
			TIn5 value5;
			TIn6 value6;

			// Slot order is value1 at index 0 through value6 at index 5, the same as the
			// descriptor order.
			return TryGetTargetValues(value, out value1, out value2, out value3, out value4, out value5, out value6) &&
				TryConvertFrom(context, culture, new object[] { value1, value2, value3, value4, value5, value6 }, out result);
		}
		/// <summary>
		/// Maps the inherited object-array parse onto six typed out parameters, all set to defaults
		/// when that parse fails.
		/// </summary>
		bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TIn1 result1, out TIn2 result2, out TIn3 result3, out TIn4 result4, out TIn5 result5, out TIn6 result6) {
			object[] result;

			if (TryConvertTo(context, culture, value, out result)) {
				// Each element is cast by position. A mismatched type, or a null for a
				// non-nullable value type, throws instead of returning false.
				result1 = (TIn1)result[0];
				result2 = (TIn2)result[1];
				result3 = (TIn3)result[2];
				result4 = (TIn4)result[3];
				result5 = (TIn5)result[4];
				result6 = (TIn6)result[5];
				return true;
			}
			else {
				result1 = default(TIn1);
				result2 = default(TIn2);
				result3 = default(TIn3);
				result4 = default(TIn4);
				result5 = default(TIn5);
				result6 = default(TIn6);
				return false;
			}
		}
		public sealed override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out TOut result) {
			// Keeps result at default(TOut) when parsing fails and TryCreateTarget never runs.
			result = default(TOut);

			TIn1 value1;
			TIn2 value2;
			TIn3 value3;
			TIn4 value4;
			TIn5 value5;
			TIn6 value6;

			return TryConvertTo(context, culture, value, out value1, out value2, out value3, out value4, out value5, out value6) && TryCreateTarget(value1, value2, value3, value4, value5, value6, out result);
		}
	}
}
