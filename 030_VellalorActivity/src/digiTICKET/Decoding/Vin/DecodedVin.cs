/*
 * Parses a VIN string into an IDecodedVin through VinDecoder.TryDecode. Parse throws on bad input,
 * while TryParse reports failure as false.
 */
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Exceptions;
using System;

namespace Vellalor.Activity.digiTICKET.Decoding.Vin
{
    public static class DecodedVin
    {
        public static IDecodedVin Parse([NotNull] string value)
        {
            if (value == null) { throw new ArgumentNullException("value"); }
            if (value == string.Empty) { throw new ArgumentEmptyException("value"); }

            IDecodedVin result;
            if (!VinDecoder.TryDecode(value, out result))
            {
                // A string the decoder rejects surfaces as a FormatException whose message
                // includes the input.
                throw new FormatException("Cannot parse tag '" + value + "'");
            }

            return result;
        }

        public static bool TryParse([NotNull] string value, out IDecodedVin result)
        {
            result = null;
            // Null or empty input returns false with a null result without reaching the decoder.
            return string.IsNullOrEmpty(value) ? false : VinDecoder.TryDecode(value, out result);
        }
    }
}
