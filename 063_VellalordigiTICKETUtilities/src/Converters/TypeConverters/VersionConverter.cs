using System;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Converters.TypeConverters
{
	/// <summary>
	/// Provides extended <see cref="Version"/> conversion features.
	/// </summary>
	public class VersionConverter : CustomTypeConverter<Version>
	{
		private const bool ALWAYS_USE_EXTEDED_FORMAT = true;
		private const string EXTENDED_FORMAT = "{0}.{1}.{2}.{3}.{4}";
		private const string STANDARD_FORMAT = "{0}.{1}.{2}.{4}";

		/// <summary>
		/// Parses a string representation and return a boolean value indicating whether the parse operation succeeded.
		/// </summary>
		public override bool TryConvertFrom(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture,
		                                    Version value, out string result)
		{
			// Formatting a Version to text is routed through the same TryParse overload family as
			// parsing; this direction fails only when the value is null.
			return TryParse(value, out result);
		}

		/// <summary>
		/// Parses a common language runtime object and return a boolean value indicating whether the parse operation succeeded.
		/// </summary>
		public override bool TryConvertTo(System.ComponentModel.ITypeDescriptorContext context, CultureInfo culture,
		                                  string value, out Version result)
		{
			return TryParse(value, out result);
		}

		/// <summary>
		/// Recovers the high 16 bits of a packed revision. The cast to short keeps the sign, so a
		/// revision of -1 gives -1.
		/// </summary>
		private static short GetMajorRevision(int revision)
		{
			return (short)((revision >> 0x10) & 0xffff);
		}

		/// <summary>
		/// Recovers the low 16 bits of a packed revision as an unsigned value in the range 0 to
		/// 65535.
		/// </summary>
		private static int GetMinorRevision(int revision)
		{
			return (ushort)(revision & 0xffff);
		}

		/// <summary>
		/// Packs two revision parts into one Version.Revision, so that five-part text fits the
		/// four-part Version. For example, parts 1 and 2 give 2 + (1 &lt;&lt; 16) = 65538.
		/// </summary>
		private static int GetRevision(short majorRevision, short minorRevision)
		{
			return (minorRevision + (majorRevision << 0x10));
		}

		/// <summary>
		/// Returns whether every part of the version fits the five-part byte layout.
		/// </summary>
		private static bool FitsExtendedFormat(Version value)
		{
			return value.Major <= byte.MaxValue
			       && value.Minor <= byte.MaxValue
			       && value.Build >= 0 && value.Build <= byte.MaxValue
			       && value.Revision >= 0
			       && GetMajorRevision(value.Revision) <= byte.MaxValue
			       && GetMinorRevision(value.Revision) <= byte.MaxValue;
		}

		/// <summary>
		/// Parses the specified string representation of the version.
		/// </summary>
		public static Version Parse(string value)
		{
			Version result;

			if (!TryParse(value, out result))
			{
				throw new FormatException(
					string.Format(
						CultureInfo.InvariantCulture,
						"Unable to parse '{0}' into a {1}",
						value,
						typeof(Version).Name));
			}

			return result;
		}

		/// <summary>
		/// Formats the specified version and returns a string representation of the version.
		/// </summary>
		public static string Parse(Version value)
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

		private static bool TryParse(string value, out byte result)
		{
			return byte.TryParse(value, out result);
		}

		/// <summary>
		/// Tries to parse the specified string representation of the version and returns a value indicating success of the parse operation.
		/// </summary>
		public static bool TryParse(string value, out Version result)
		{
			if (string.IsNullOrEmpty(value))
			{
				result = null;
				return default(bool);
			}

			// The number of dot-separated parts picks the parse path. Strings of up to four parts
			// go to Version.TryParse, where a single part fails, so "1" is rejected.
			string[] split = value.Split('.');

			switch (split.Length)
			{
				case 1:
				case 2:
				case 3:
				case 4:
					if (!Version.TryParse(value, out result))
					{
						return default(bool);
					}
					break;

				// In five-part text every part must parse as a byte (0 to 255). The last two parts
				// are packed into the revision, so "1.2.3.1.2" gives a Revision of 65538.
				case 5:
					byte major;
					byte minor;
					byte build;
					byte majorRevision;
					byte minorRevision;

					if (TryParse(split[0], out major)
						&& TryParse(split[1], out minor)
						&& TryParse(split[2], out build)
						&& TryParse(split[3], out majorRevision)
						&& TryParse(split[4], out minorRevision))
					{
						result = new Version(major, minor, build, GetRevision(majorRevision, minorRevision));
					}
					else
					{
						result = null;
						return default(bool);
					}
					break;

				default:
					result = null;
					return default(bool);
			}

			return true;
		}

		/// <summary>
		/// Tries to format the specified version and returns a value indicating success of the format operation.
		/// </summary>
		public static bool TryParse(Version value, out string result)
		{
			// Output uses the five-part layout whenever every part fits it, because the flag is
			// constant true; other versions use the standard text. A four-part "1.2.3.65538" is
			// therefore written back as "1.2.3.1.2".
			result = (value == null)
			         	? null
			         	: !FitsExtendedFormat(value)
			         	? value.ToString()
			         	: string.Format(
			         		CultureInfo.InvariantCulture,
			         		ALWAYS_USE_EXTEDED_FORMAT ? EXTENDED_FORMAT : STANDARD_FORMAT,
			         		value.Major,
			         		value.Minor,
			         		value.Build,
			         		GetMajorRevision(value.Revision),
			         		GetMinorRevision(value.Revision));
			return result != null;
		}
	}
}
