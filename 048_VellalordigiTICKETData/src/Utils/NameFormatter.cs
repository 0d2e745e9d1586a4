/*
 * Builds a display string from name parts in one of five formats. Last-name-first formats mask the
 * parts that are present against the parts the format allows. The result becomes a composite
 * format string, filled with the name, a middle initial and the suffix. First-name-first formats
 * join the non-empty parts with spaces, and any other format throws ArgumentOutOfRangeException.
 */
using System;
using System.Linq;

namespace Vellalor.digiTICKET.Data.Utils
{
	public static class NameFormatter
	{
		[Flags]
		private enum NameFormatParts
		{
			First = 1,
			Middle = 2,
			Last = 4,
			Suffix = 8
		}

		/// <summary>
		/// The person's name in the format.
		/// </summary>
		public static string FormatName(this DataFramework.IPerson person, FullNameFormat format)
		{
			if (person == null) throw new ArgumentNullException("person");

			return FormatName(format, person.FirstName, person.MiddleName, person.LastName, person.Suffix);
		}

		public static string FormatName(FullNameFormat format, string first, string middle, string last, string suffix)
		{
			NameFormatParts parts = GetParts(first, middle, last, suffix);
			NameFormatParts mask;
			switch (format)
			{
				case FullNameFormat.Lfm:
					mask = NameFormatParts.First | NameFormatParts.Middle | NameFormatParts.Last;
					break;

				case FullNameFormat.Lsfm:
					mask = NameFormatParts.First | NameFormatParts.Middle | NameFormatParts.Last | NameFormatParts.Suffix;
					break;

				case FullNameFormat.Lf:
					mask = NameFormatParts.First | NameFormatParts.Last;
					break;

				case FullNameFormat.FirstLast:
					return JoinFirstNameFirst(first, null, last);

				case FullNameFormat.FirstMiddleLast:
					return JoinFirstNameFirst(first, middle, last);

				default:
					throw new ArgumentOutOfRangeException("format");
			}

            NameFormatParts anded = parts & mask;

            // The middle initial is the first character of the upper-cased middle name plus a
            // space, so a null or empty middle yields a space that the format omits because the
            // Middle bit is clear. For example, Lfm with Ann, lee, Ray gives "Ray, Ann L.".
            return String.Format(GetLastNameFirstFormat(anded), first, ((middle ?? string.Empty).ToUpperInvariant() + " ")[0], last, suffix);
		}

		/// <summary>
		/// The given parts in reading order, each once, separated by single spaces.
		/// </summary>
		private static string JoinFirstNameFirst(string first, string middle, string last)
		{
			return string.Join(" ", new[] { first, middle, last }.Where(x => !string.IsNullOrEmpty(x)));
		}

		/// <summary>
		/// Suffix follows the last name before the comma, and the middle initial appears only with
		/// a first name. With no last name there is neither suffix nor comma, and with neither last
		/// nor first the result is empty.
		/// </summary>
		private static String GetLastNameFirstFormat(NameFormatParts parts)
		{
			string s;
			if ((parts & NameFormatParts.Last) == NameFormatParts.Last)
			{
                s = "{2}";
                if ((parts & NameFormatParts.Suffix) == NameFormatParts.Suffix)
                {
                    s += " {3}";
                }
                if ((parts & NameFormatParts.First) == NameFormatParts.First)
				{
					s += ", {0}";
					if ((parts & NameFormatParts.Middle) == NameFormatParts.Middle)
					{
						s += " {1}.";
					}
				}
			}
			else
			{
				if ((parts & NameFormatParts.First) == NameFormatParts.First)
				{
					s = "{0}";
					if ((parts & NameFormatParts.Middle) == NameFormatParts.Middle)
					{
						s += " {1}.";
					}
				}
				else
				{
					s = string.Empty;
				}
			}
			return s;
		}

		private static NameFormatParts GetParts(string first, string middle, string last, string suffix)
		{
			NameFormatParts parts = 0;
			if (!string.IsNullOrEmpty(first))
			{
				parts |= NameFormatParts.First;
			}
			if (!string.IsNullOrEmpty(middle))
			{
				parts |= NameFormatParts.Middle;
			}
			if (!string.IsNullOrEmpty(last))
			{
				parts |= NameFormatParts.Last;
			}
			if (!string.IsNullOrEmpty(suffix))
			{
				parts |= NameFormatParts.Suffix;
			}
			return parts;
		}
	}
}
