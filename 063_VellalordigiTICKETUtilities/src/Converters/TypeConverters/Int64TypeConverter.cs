using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
	/// <summary>
	/// Provides custom <see cref="long"/> conversion features.
	/// </summary>
	public class Int64TypeConverter : CustomTypeConverter<long>
	{
		/// <summary>
		/// Parses a string representation and return a boolean value indicating whether the parse operation succeeded.
		/// </summary>
		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, long value, out string result)
		{
			return TryParse(value, out result);
		}

		/// <summary>
		/// Parses a common language runtime object and return a boolean value indicating whether the parse operation succeeded.
		/// </summary>
		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out long result)
		{
			return TryParse(value, out result);
		}

		/// <summary>
		/// Parses the specified string representation of the value of the current instance.
		/// </summary>
		public static long Parse(string value)
		{
			long result;
			if (!TryParse(value, out result))
			{
				throw new FormatException(
				    string.Format(
				        CultureInfo.InvariantCulture,
				        "Unable to parse '{0}' into a {1}",
				        value,
				        typeof(long).Name));
			}
			return result;
		}

		/// <summary>
		/// Formats the specified value and returns a string representation of the value.
		/// </summary>
		public static string Parse(long value)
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
		public static bool TryParse(string value, out long result)
		{
			// Null or empty text fails and yields 0. Callers must check the return value to tell
			// empty input apart from a real "0".
			if (string.IsNullOrEmpty(value))
			{
				result = 0L;
				return default(bool);
			}
			// Non-empty text is delegated to the shared parsing helper. Any acceptance rules
			// beyond the empty check come from there.
			return Parsing.Parse.TryParse(value, out result);
		}

		/// <summary>
		/// Tries to format the specified value and returns a value indicating success of the format operation.
		/// </summary>
		public static bool TryParse(long value, out string result)
		{
			// Formatting cannot fail. Invariant culture keeps the output free of group separators,
			// so -1234 becomes "-1234".
			result = value.ToString(CultureInfo.InvariantCulture);
			return true;
		}
	}
}
