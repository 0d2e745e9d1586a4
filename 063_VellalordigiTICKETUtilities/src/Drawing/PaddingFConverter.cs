/*
 * Converts between PaddingF and text for TypeConverter callers. Both directions use the invariant
 * culture whatever culture is passed, so a comma always separates values and never marks decimals.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
	/// <summary>
	/// Converts a PaddingF to and from "left, top, right, bottom" (or a single value for all sides).
	/// </summary>
	public class PaddingFConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			var text = value as string;
			if (text == null)
				return base.ConvertFrom(context, culture, value);
			// Any part float.Parse rejects, including an empty one, throws FormatException. Spaces
			// around a number are allowed, so "1, 2, 3, 4" parses.
			var values = text.Split(',').Select(x => float.Parse(x, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
			switch (values.Length)
			{
				// One value sets every side, as in "4"; two or three values fall through to the
				// FormatException.
				case 1: return new PaddingF(values[0]);
				case 4: return new PaddingF(values[0], values[1], values[2], values[3]);
				default: throw new FormatException("Padding needs 1 or 4 values: " + text);
			}
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType != typeof(string) || !(value is PaddingF))
				return base.ConvertTo(context, culture, value, destinationType);
			var padding = (PaddingF)value;
			// Always writes four values joined by ", ", even when all sides match, and ConvertFrom
			// reads that form back.
			return string.Join(", ", new[] { padding.Left, padding.Top, padding.Right, padding.Bottom }.Select(x => x.ToString(CultureInfo.InvariantCulture)));
		}
	}
}
