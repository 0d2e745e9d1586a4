/*
 * Treats two cultures as equal when their two-letter ISO language names match, so en-US and en-GB
 * compare equal; Equals and GetHashCode use that same key, so hashing agrees with equality.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Vellalor.digiTICKET.Utilities.Comparers
{
	/// <summary>
	/// Provides support for equality comparison of culture info in a fast single call operation.
	/// </summary>
	[Serializable]
	public class CultureInfoComparer : EqualityComparer<CultureInfo>
	{
		private static CultureInfoComparer _Default = new CultureInfoComparer();

		public static CultureInfoComparer Default
		{
			get { return _Default; }
		}

		private CultureInfoComparer()
		{
		}

		public override bool Equals(CultureInfo value1, CultureInfo value2)
		{
			return IsEqual(value1, value2);
		}

		public static bool IsEqual(CultureInfo value1, CultureInfo value2)
		{
			// Two nulls count as equal here, while a single null fails the next check.
			if (ReferenceEquals(value1, value2)) return true;
			
			if (value1 == null || value2 == null) return false;
			
			return (value1.TwoLetterISOLanguageName == value2.TwoLetterISOLanguageName);
		}

		public override int GetHashCode(CultureInfo obj)
		{
			// Null hashes to 0, which fits the rule that two nulls are equal.
			return (obj == null ? 0 : obj.TwoLetterISOLanguageName.GetHashCode());
		}
	}
}
