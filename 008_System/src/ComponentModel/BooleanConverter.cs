/*
 * Turns strings into Boolean values and offers true and false as the only, exclusive standard
 * values. Strings are trimmed and parsed, a bad string becomes a FormatException naming it, and
 * other source types go to TypeConverterCF.
 */
using System.Globalization;

namespace System.ComponentModel
{
	public class BooleanConverter : TypeConverterCF
	{
		private const string UNABLE_TO_CONVERT_PRIMITIVE = "Unable to convert primitive \"{0}\" to \"{1}\"";
		private static StandardValuesCollection _Values;

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(String) || base.CanConvertFrom(context, sourceType));
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				// Trimming lets " True " parse as true; a non-string value, including null, skips
				// this branch.
				var strValue = ((string)value).Trim();

				try
				{
					return Boolean.Parse(strValue);
				}
				catch (FormatException ex)
				{
					// Quotes the untrimmed input and keeps the parser's exception as the inner
					// exception.
					throw new FormatException(string.Format(UNABLE_TO_CONVERT_PRIMITIVE, value, "Boolean"), ex);
				}
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (_Values == null)
			{
				_Values = new StandardValuesCollection(new object[] { true, false });
			}
			return _Values;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
