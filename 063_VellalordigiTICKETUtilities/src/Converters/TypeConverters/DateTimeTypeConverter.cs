using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
	/// <summary>
	/// Provides custom <see cref="DateTime"/> conversion features.
	/// </summary>
	public class DateTimeTypeConverter : CustomTypeConverter<DateTime>
	{
		/// <summary>
		/// Text shorter than eight characters is rejected before parsing is tried. A date written
		/// as "yyyyMMdd" is exactly this length.
		/// </summary>
		private const int MIN_CHAR_LENGTH = 8;

		/// <summary>
		/// Parses a string representation and return a boolean value indicating whether the parse operation succeeded.
		/// </summary>
		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, DateTime value, out string result)
		{
			return TryParse(value, out result);
		}

		/// <summary>
		/// Parses a common language runtime object and return a boolean value indicating whether the parse operation succeeded.
		/// </summary>
		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out DateTime result)
		{
			return TryParse(value, out result);
		}

		/// <summary>
		/// Parses the specified string representation of the value of the current instance.
		/// </summary>
		public static DateTime Parse(string value)
		{
			DateTime result;
			if (!TryParse(value, out result))
			{
				throw new FormatException(
				    string.Format(
				        CultureInfo.InvariantCulture,
				        "Unable to parse '{0}' into a {1}",
				        value,
				        typeof(DateTime).Name));
			}
			return result;
		}

		/// <summary>
		/// Formats the specified value and returns a string representation of the value.
		/// </summary>
		public static string Parse(DateTime value)
		{
			string result;
			if (!TryParse(value, out result))
			{
				throw new FormatException(
				    string.Format(
				        CultureInfo.InvariantCulture,
				        "Unable to parse '{0}' into a {1}",
				        value,
				        typeof(string).Name));
			}
			return result;
		}

		/// <summary>
		/// Tries to parse the specified string representation of the value of the current instance and returns a value indicating success of the parse operation.
		/// </summary>
		public static bool TryParse(string value, out DateTime result)
		{
			if ((value == null) || (value.Length < MIN_CHAR_LENGTH))
			{
				// On failure the result is DateTime.MinValue, never a partially parsed value.
				result = DateTime.MinValue;
				return default(bool);
			}
			return Parsing.Parse.TryParse(value, out result);
		}

		/// <summary>
		/// Tries to format the specified value and returns a value indicating success of the format operation.
		/// </summary>
		public static bool TryParse(DateTime value, out string result)
		{
			// Round-trip text has millisecond precision and no offset or kind marker. Ticks below
			// one millisecond and DateTimeKind are lost, for example "2000-01-02T03:04:05.123".
			result = value.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
			return true;
		}
	}
}
