/*
 * Converts between uint and its text form in both directions. The throwing Parse overloads wrap
 * the matching TryParse overloads. The converter overrides call those same TryParse methods and
 * ignore the context and culture they receive.
 */
namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    using Parsing;

    public class UInt32TypeConverter : CustomTypeConverter<uint>
	{
		public static uint Parse(string value)
		{
			uint result;
			if (!TryParse(value, out result))
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}' into a {1}", value, typeof (uint).Name));
			}
			return result;
		}

		/// <summary>
		/// The uint-to-string TryParse always returns true, so this overload never throws.
		/// </summary>
		public static string Parse(uint value)
		{
			string result;
			if (!TryParse(value, out result))
			{
				throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Unable to parse '{0}' into a {1}", value, typeof (string).Name));
			}
			return result;
		}

		public static bool TryParse(string value, out uint result)
		{
			bool parsed;
			// Null or empty text fails with result 0 and never reaches the shared parser.
			if (string.IsNullOrEmpty(value))
			{
				result = 0;
				parsed = false;
			}
			else
			{
				parsed = Parsing.Parse.TryParse(value, out result);
			}
			return parsed;
		}

		public static bool TryParse(uint value, out string result)
		{
			// Invariant formatting gives "1234" for 1234, whatever the current culture is.
			result = value.ToString(CultureInfo.InvariantCulture);
			return true;
		}

		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, uint value, out string result)
		{
			return TryParse(value, out result);
		}

		public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, string value, out uint result)
		{
			return TryParse(value, out result);
		}
	}
}
