/*
 * Parses a string as a vehicle tag through TagDecoder, either throwing on bad input or reporting
 * failure with false and a null result.
 */
using System;

namespace Vellalor.Activity.digiTICKET.Decoding.Tag
{
    public static class DecodedTag
    {
        public static IDecodedTag Parse([Utilities.Annotations.NotNull] string value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            
            // Empty text gets its own exception type, apart from null and from text that fails to
            // decode.
            if (value == string.Empty)
            {
                throw new Utilities.Exceptions.ArgumentEmptyException(nameof(value));
            }

            if (!TagDecoder.TryDecode(value, out IDecodedTag tag))
            {
                throw new FormatException($"Cannot parse tag '{value}'");
            }

            return tag;
        }

        public static bool TryParse([Utilities.Annotations.NotNull] string value, out IDecodedTag result)
        {
            result = null;
            // Null or empty text returns false without calling the decoder.
            return !string.IsNullOrEmpty(value) && TagDecoder.TryDecode(value, out result);
        }
    }
}
