/*
 * Fills in BaseNumberConverter for Byte: parsing with the current culture, with a NumberFormatInfo
 * as an integer, or in a radix, and formatting with "G".
 */
using System.Globalization;

namespace System.ComponentModel
{
	public class ByteConverter : BaseNumberConverter
	{
		internal override Type TargetType => typeof(Byte);
		
		/// <summary>
		/// The culture argument is not used here.
		/// </summary>
		internal override object FromString(string value, CultureInfo culture) => Byte.Parse(value);
		
		internal override object FromString(string value, NumberFormatInfo formatInfo) => Byte.Parse(value, NumberStyles.Integer, formatInfo);
		
		internal override object FromString(string value, int radix) => Convert.ToByte(value, radix);
		
		internal override string ToString(object value, NumberFormatInfo formatInfo) => ((Byte)value).ToString("G", formatInfo);
	}
}
