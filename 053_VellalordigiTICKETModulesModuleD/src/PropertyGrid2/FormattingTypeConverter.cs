/*
 * Maps a small set of format keys to private TypeConverter types that show and parse DateTime
 * values with one fixed pattern. Callers get a Type, not an instance. Each converter formats
 * through a composite format string and parses with DateTime.ParseExact, both under the invariant
 * culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.PropertyGrid2
{
	internal class FormattingTypeConverter
	{
		public static bool TryGetTypeConverterType(string format, out Type result)
		{
			// The key match is exact and case-sensitive, and a null or unknown format yields
			// false.
			if (!FormattingDateTime.TryGetType(format, out result)) { result = null; }
			return result != null;
		}

		private abstract class FormatTypeConverter : TypeConverter
		{
			private string _Format;
			private string _Pattern;
			/// <summary>
			/// _Pattern keeps the raw pattern for ParseExact. _Format wraps it as a composite
			/// format, so "MM/yyyy" becomes "{0:MM/yyyy}", with the doubled braces escaping the
			/// literal ones.
			/// </summary>
			protected FormatTypeConverter(string format)
			{ _Pattern = format; _Format = string.Format(CultureInfo.InvariantCulture, "{{0:{0}}}", format); }

			/// <summary>
			/// Claims string input is convertible; ConvertFrom parses it with the same pattern
			/// used for display.
			/// </summary>
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{ return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType); }

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				string text = value as string;
				// The culture argument is ignored in favour of the invariant culture, and text
				// that does not fit the pattern exactly throws FormatException.
				if (text != null) { return DateTime.ParseExact(text.Trim(), _Pattern, CultureInfo.InvariantCulture); }
				return base.ConvertFrom(context, culture, value);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				// Only string output is supported, and every other destination throws even where
				// the base converter could handle it.
				if (destinationType != typeof(string)) { throw new NotSupportedException(); }
				// A null value formats to an empty string.
				return string.Format(CultureInfo.InvariantCulture, _Format, value);
			}
		}

		private static class FormattingDateTime
		{
			private const string MMDDYYYY = "MMDDYYYY";
			private const string MM_DD_YYYY = "MM/DD/yyyy";
			private const string MM_YYYY = "MM/yyyy";
			private const string M_YYYY = "M/yyyy";

			/// <summary>
			/// Returned as a Type because the converter classes are private to this class.
			/// </summary>
			public static bool TryGetType(string format, out Type result)
			{
				switch (format)
				{
					case MMDDYYYY: result = typeof(FormatMMDDYYYY); break;
					case MM_DD_YYYY: result = typeof(FormatMM_DD_YYYY); break;
					case MM_YYYY: result = typeof(FormatMM_YYYY); break;
					case M_YYYY: result = typeof(FormatM_YYYY); break;
					default: result = null; break;
				}
				return result != null;
			}

			/// <summary>
			/// The first two keys differ from the patterns their converters use: "MMDDYYYY" maps to
			/// "MMddyyyy" and "MM/DD/yyyy" maps to "MM/dd/yyyy". The last two converters reuse
			/// their key as the pattern.
			/// </summary>
			private class FormatMMDDYYYY : FormatTypeConverter { public FormatMMDDYYYY() : base("MMddyyyy") { } }
			private class FormatMM_DD_YYYY : FormatTypeConverter { public FormatMM_DD_YYYY() : base("MM/dd/yyyy") { } }
			private class FormatMM_YYYY : FormatTypeConverter { public FormatMM_YYYY() : base(MM_YYYY) { } }
			private class FormatM_YYYY : FormatTypeConverter { public FormatM_YYYY() : base(M_YYYY) { } }
		}
	}
}
