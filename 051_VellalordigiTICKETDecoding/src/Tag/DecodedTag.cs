/*
 * Parses tag text through TagDecoder. Parse throws ArgumentNullException, ArgumentEmptyException,
 * or a FormatException quoting the text, while TryParse returns false for null, empty or
 * undecodable input.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Decoding.Tag {
	public static class DecodedTag {
		public static IDecodedTag Parse([NotNull] string value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}
			if (value == String.Empty) {
				throw new Vellalor.digiTICKET.Utilities.Exceptions.ArgumentEmptyException("value");
			}
			IDecodedTag result;
			if (!TagDecoder.TryDecode(value, out result)) {
				throw new FormatException(string.Format("Cannot parse tag '{0}'", value));
			}
			return result;
		}

		public static bool TryParse([NotNull] string value, out IDecodedTag result) {
			result = null;
			// result stays null when the decoder is not reached.
			return !String.IsNullOrEmpty(value) && TagDecoder.TryDecode(value, out result);
		}
	}
}
