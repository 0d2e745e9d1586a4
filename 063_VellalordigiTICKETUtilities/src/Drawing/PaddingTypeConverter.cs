/*
 * Converts a Windows Forms Padding to a comma-separated string and back, using the shortest form
 * that still round-trips. All-zero padding becomes an empty string, equal sides become one value,
 * matching left/right and top/bottom pairs become two values, and anything else becomes four. The
 * parsing side accepts exactly those shapes, and neither direction consults the culture, so the
 * separator is always a comma.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.Utilities.Drawing
{
	public class PaddingTypeConverter : CustomTypeConverter<Padding>
	{
		private const String ALL_FORMAT = "{0},{1},{2},{3}";
		private const String DOUBLE_FORMAT = "{0},{1}";
		private const String EMPTY_FORMAT = "";
		private const String SINGLE_FORMAT = "{0}";

		private static PaddingTypeConverter _Default = new PaddingTypeConverter();

		public static PaddingTypeConverter Default { get { return _Default; } }
		
		public override bool TryConvertFrom(ITypeDescriptorContext context, CultureInfo culture, Padding value, out String result)
		{
			// Figure out the most compact version of this
			String format;
			// For example, Padding(5,3,5,3) has equal pairs but Left differs from Top, so it
			// becomes "5,3", while Padding(2,2,2,2) becomes "2".
			if (value.Left == value.Right && value.Top == value.Bottom)
				if (value.Left == value.Top)
					format = (value.Left == 0) ? EMPTY_FORMAT : SINGLE_FORMAT;
				else
					format = DOUBLE_FORMAT;
			else
				format = ALL_FORMAT;

			// Format strings with fewer placeholders ignore the extra arguments, so all four sides
			// can be passed in every case.
			result = String.Format(format,
								   value.Left, value.Top, value.Right, value.Bottom);

			return true;
		}

        public override bool TryConvertTo(ITypeDescriptorContext context, CultureInfo culture, String value, out Padding result)
		{
			result = default(Padding);

			Boolean success;
			if (value == null)
			{
				success = false;
			}
			else if (value == String.Empty)
			{
				// This matches the empty string that all-zero padding is written as.
				result = new Padding(0);
				success = true;
			}
			else
			{
				// Figure out what mode we are working in, based upon the number of values
				var splitted = value.Split(',');
				var values = new Int32[splitted.Length];
				// Parse out the values
				success = true;
				for (int i = 0; i < splitted.Length; i++)
				{
					Int32 int32Result;
					if (!Parse.TryParse(splitted[i], out int32Result))
					{
						success = false;
						break;
					}
					values[i] = int32Result;
				}

				if (success)
				{
					// Three values, or more than four, fail. Two values expand with left/top
					// repeated, mirroring the compact output.
					switch (splitted.Length)
					{
						case 1:
							result = new Padding(values[0]);
							break;
						case 2:
							result = new Padding(values[0], values[1], values[0], values[1]);
							break;
						case 4:
							result = new Padding(values[0], values[1], values[2], values[3]);
							break;
						default:
							success = false;
							break;
					}
				}
			}

			return success;
		}
	}
}
