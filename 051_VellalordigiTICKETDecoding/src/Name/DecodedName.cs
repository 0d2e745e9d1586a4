/*
 * Public entry points for name decoding built on NameDecoder.TryDecode. Parse throws
 * ArgumentNullException for null, ArgumentEmptyException for an empty string and FormatException
 * when decoding fails. TryParse returns false in those cases and leaves result null when the input
 * is null or empty.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Decoding.Name
{
	public static class DecodedName
	{
		public static IDecodedName Parse([NotNull] string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			else if (value == string.Empty)
			{
				throw new ArgumentEmptyException("value");
			}

			IDecodedName result;
			if (!NameDecoder.TryDecode(value, out result))
			{
				throw new FormatException(string.Format("Cannot parse name '{0}'", value));
			}

			return result;
		}

		public static bool TryParse([NotNull] string value, out IDecodedName result)
		{
			result = default(IDecodedName);

			return !string.IsNullOrEmpty(value) && NameDecoder.TryDecode(value, out result);
		}
	}
}
