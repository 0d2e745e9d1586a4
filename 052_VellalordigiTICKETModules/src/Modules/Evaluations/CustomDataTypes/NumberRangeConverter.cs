using System;
using System.ComponentModel;
using System.Globalization;

using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomDataTypes
{
	/// <summary>
	/// A type converter to be able to convert between a string and a <see cref="NumberRange"/>.
	/// </summary>
	public class NumberRangeConverter : CustomTypeConverter<NumberRange>
	{
		#region Convert To String

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <returns>
		/// An <see cref="T:System.Object"/> that represents the converted <paramref name="value"/>.
		/// </returns>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/>. If null is passed, the current culture is assumed.</param>
		/// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
		/// <param name="result">The converted value.</param>
		/// <exception cref="T:System.NotSupportedException">The conversion cannot be performed.</exception>
		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, NumberRange value, out string result)
		{
			// The result starts as null so that a null range fails the conversion instead of
			// producing an empty string.
			result = null;

			if (value != null)
				result = value.ToString();

			// Success depends on whether text was produced, so a null range or a null ToString
			// result both report false.
			return result != null;
		}

		#endregion

		#region Convert From String

		/// <summary>
		/// Converts the specified comparer string.
		/// </summary>
		/// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="culture">A <see cref="T:System.Globalization.CultureInfo"/>. If null is passed, the current culture is assumed.</param>
		/// <param name="value">The <see cref="T:System.Object"/> to convert.</param>
		/// <param name="result">The converted value.</param>
		/// <returns></returns>
		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out NumberRange result)
		{
			// Parsing rules and failure handling for the text live in NumberRange.TryParse; this
			// converter only passes through its result.
			return NumberRange.TryParse(value, out result);
		}

		#endregion
	}
}
