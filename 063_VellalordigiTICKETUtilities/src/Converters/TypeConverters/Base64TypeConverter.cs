/*
 * Converts between byte arrays and Base64 text. The converter overrides and both throwing Parse
 * methods route to the two TryParse overloads. Text to bytes fails for null, gives an empty array
 * for empty text, and otherwise decodes with Convert.FromBase64String. Bytes to text always
 * succeeds, yielding an empty string for a null or empty array.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
	public class Base64TypeConverter
		: CustomTypeConverter<Byte[]>
	{
		public override bool TryConvertFrom(
			ITypeDescriptorContext context,
			CultureInfo culture,
			Byte[] value,
			out String result)
		{
			return TryParse(value, out result);
		}

		public override bool TryConvertTo(
			ITypeDescriptorContext context,
			CultureInfo culture,
			String value,
			out Byte[] result)
		{
			return TryParse(value, out result);
		}

		/// <exception cref = "FormatException">value cannot be converted.</exception>
		public static Byte[] Parse(String value)
		{
			if (!TryParse(value, out var rv))
			{
				var message = String.Format(
					CultureInfo.InvariantCulture,
					"Unable to parse '{0}' into a byte array",
					value);

				throw new FormatException(message);
			}

			return rv;
		}

		public static bool TryParse(String value, out Byte[] result)
		{
			// Null text returns false, so Parse(String) throws FormatException for null.
			if (value == null)
			{
				result = null;
			}
			else if (value.Length == 0)
			{
				result = new Byte[0];
			}
			else
			{
				// Malformed Base64 is passed to the exception handler with Ignore importance and
				// becomes a false return.
				try
				{
					result = Convert.FromBase64String(value);
				}
				catch (Exception exc)
				{
					result = null;

					ExceptionHandler.Handle(exc, ErrorImportance.Ignore);
				}
			}

			return result != null;
		}

		public static String Parse(Byte[] value)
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

		public static bool TryParse(Byte[] value, out String result)
		{
			// Null and empty arrays both become String.Empty, which converts back to an empty
			// array, not null.
			if (value == null || value.Length == 0)
			{
				result = String.Empty;
			}
			else
			{
				result = Convert.ToBase64String(value, 0, value.Length);
			}

			return true;
		}
	}
}
