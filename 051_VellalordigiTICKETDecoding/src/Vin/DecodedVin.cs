/*
 * Public entry points for VIN decoding built on VinDecoder.TryDecode. Parse rejects null and empty
 * input with argument exceptions and throws FormatException when decoding fails. TryParse returns
 * false instead and leaves result null for null or empty input.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Decoding.Vin
{
	public static class DecodedVin
	{
		public static IDecodedVin Parse([NotNull] string value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			else if (value == string.Empty)
			{
				throw new ArgumentEmptyException("value");
			}

			IDecodedVin result;
			if (!VinDecoder.TryDecode(value, out result))
			{
				throw new FormatException(string.Format("Cannot parse tag '{0}'", value));
			}

			return result;
		}

		public static bool TryParse([NotNull] string value, out IDecodedVin result)
		{
			result = default(IDecodedVin);

			return !string.IsNullOrEmpty(value) && VinDecoder.TryDecode(value, out result);
		}
	}
}
