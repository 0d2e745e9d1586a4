/*
 * Converts between Decimal and text using the invariant culture in both directions, so the text
 * does not depend on local settings. The converter overrides and both Parse methods go through the
 * two TryParse overloads. Null or empty text fails, and formatting always succeeds.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
	public class DecimalTypeConverter
		: CustomTypeConverter<Decimal>
	{
		public override bool TryConvertFrom(
			ITypeDescriptorContext context,
			CultureInfo culture,
			decimal value,
			out string result)
		{
			return TryParse(value, out result);
		}

		public override bool TryConvertTo(
			ITypeDescriptorContext context,
			CultureInfo culture,
			String value,
			out decimal result)
		{
			return TryParse(value, out result);
		}

		/// <exception cref = "FormatException">value cannot be converted.</exception>
		public static Decimal Parse(String value)
		{
			if (!TryParse(value, out var rv))
			{
				var message = String.Format(
					CultureInfo.InvariantCulture,
					"Unable to parse '{0}' into a {1}",
					value,
					typeof(Decimal).Name);

				throw new FormatException(message);
			}

			return rv;
		}

		public static String Parse(Decimal value)
		{
			if (!TryParse(value, out string rv))
			{
				var message = String.Format(
					CultureInfo.InvariantCulture,
					"Unable to parse '{0}' into a {1}",
					value,
					typeof(String).Name);

				throw new FormatException(message);
			}

			return rv;
		}

		public static bool TryParse(String value, out Decimal result)
		{
			bool rv;

			// Null or empty text fails with result 0. Other text goes to Decimal.TryParse with
			// NumberStyles.Number, which also accepts a sign, surrounding spaces and ',' group
			// separators, so "1,234.5" parses to 1234.5.
			if (String.IsNullOrEmpty(value))
			{
				result = default(Decimal);
				rv = false;
			}
			else
			{
				// Read with the invariant culture, the culture the text is written with.
				rv = Decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result);

			}

			return rv;
		}

		public static bool TryParse(decimal value, out String result)
		{
			// This writes '.' as the separator and no grouping, so 1234.5m becomes "1234.5", which
			// the string overload parses back.
			result = value.ToString(CultureInfo.InvariantCulture);

			return true;
		}
	}
}
