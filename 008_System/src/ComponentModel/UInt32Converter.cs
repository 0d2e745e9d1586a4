/*
 * Fills in BaseNumberConverter for UInt32: parsing with the current culture, with a
 * NumberFormatInfo as an integer, or in a radix, and formatting with "G".
 */
using System.Globalization;

namespace System.ComponentModel
{
	public class UInt32Converter : BaseNumberConverter
	{
		internal override Type TargetType => typeof(UInt32);

		/// <summary>
		/// The culture argument is not used here.
		/// </summary>
		internal override object FromString(string value, CultureInfo culture) => UInt32.Parse(value);

		internal override object FromString(string value, NumberFormatInfo formatInfo) => UInt32.Parse(value, NumberStyles.Integer, formatInfo);
		
		internal override object FromString(string value, int radix) => Convert.ToUInt32(value, radix);
		
		internal override string ToString(object value, NumberFormatInfo formatInfo) => ((UInt32)value).ToString("G", formatInfo);
	}
}
