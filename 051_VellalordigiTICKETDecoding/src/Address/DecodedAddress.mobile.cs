/*
 * Public entry points that decode a full address, a city-state-ZIP line or a street line into an
 * IDecodedAddress by delegating to AddressDecoder. The Parse methods throw ArgumentNullException,
 * ArgumentEmptyException, or a FormatException whose message quotes the input. The TryParse
 * methods return false for null or empty text without calling the decoder.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Text;

namespace Vellalor.digiTICKET.Decoding.Address {
	public partial class DecodedAddress {
		public static IDecodedAddress Parse([NotNull] string value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}

			if (value == string.Empty) {
				throw new Utilities.Exceptions.ArgumentEmptyException("value");
			}
			IDecodedAddress result;
			if (!AddressDecoder.TryDecode(value, out result)) {
				throw new FormatException(string.Format("Unable to parse address '{0}'", value));
			}
			return result;
		}

		/// <summary>
		/// Passes only to the city, state and ZIP decoder, so text that also holds a street line
		/// relies on that decoder's rules.
		/// </summary>
		public static IDecodedAddress ParseCityStateZip([NotNull] string value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}

			if (value == string.Empty) {
				throw new Utilities.Exceptions.ArgumentEmptyException("value");
			}

			IDecodedAddress result;
			if (!AddressDecoder.TryDecodeCityStateZip(value, out result)) {
				throw new FormatException(string.Format("Unable to parse city, state and zip '{0}'", value));
			}
			return result;
		}

		public static IDecodedAddress ParseStreet([NotNull] string value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}

			if (value == string.Empty) {
				throw new Utilities.Exceptions.ArgumentEmptyException("value");
			}

			IDecodedAddress result;
			if (!AddressDecoder.TryDecodeStreet(value, out result)) {
				throw new FormatException(string.Format("Unable to parse street '{0}'", value));
			}
			return result;
		}

		public static bool TryParse([NotNull] string value, out IDecodedAddress result) {
			// Set first so result is null whenever the decoder is skipped; when the decoder runs,
			// it assigns result through its own out parameter.
			result = null;
			return !String.IsNullOrEmpty(value)
				&& AddressDecoder.TryDecode(value, out result);
		}

		public static bool TryParseCityStateZip([NotNull] string value, out IDecodedAddress result) {
			result = null;
			return !String.IsNullOrEmpty(value)
					&& AddressDecoder.TryDecodeCityStateZip(value, out result);
		}

		public static bool TryParseStreet([NotNull] string value, out IDecodedAddress result) {
			result = null;
			return !String.IsNullOrEmpty(value)
					&& AddressDecoder.TryDecodeStreet(value, out result);
		}
	}
}
