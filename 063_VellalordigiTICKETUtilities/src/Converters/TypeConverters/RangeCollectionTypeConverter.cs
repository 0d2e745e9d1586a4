/*
 * Converts a RangeCollection<T> to and from text: parsing goes through
 * RangeCollection<T>.TryParse, and formatting joins the collection's items with a list separator.
 * The non-generic class fixes T to int.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters {
	public class RangeCollectionTypeConverter<T> : CustomTypeConverter<RangeCollection<T>> where T : IComparable<T>, IEquatable<T> {
		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, RangeCollection<T> value, out string result) {
			return TryConvert(value, out result);
		}
		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out RangeCollection<T> result) {
			return TryConvert(value, out result);
		}

		/// <summary>
		/// One shared instance per closed T, created when the type is first initialised.
		/// </summary>
		public static CustomTypeConverter<RangeCollection<T>> Default { get { return _Default; } }
		private static CustomTypeConverter<RangeCollection<T>> _Default = new RangeCollectionTypeConverter<T>();

		private static bool TryConvert(string value, out RangeCollection<T> result) {
			return RangeCollection<T>.TryParse(value, out result);
		}
		/// <summary>
		/// A null collection fails and gives a null string. An empty one succeeds with an empty
		/// string. Otherwise the items are joined with the list separator of the thread's current
		/// culture, not with the culture argument.
		/// </summary>
		private static bool TryConvert(RangeCollection<T> value, out string result) {
			if (value == null)
				result = null;
			else if (value.Count == 0)
				result = string.Empty;
			else
				result = value.JoinFormat(CultureInfo.CurrentCulture.TextInfo.ListSeparator);

			return result != null;
		}
	}
	public class RangeCollectionTypeConverter : RangeCollectionTypeConverter<int> { }
}
