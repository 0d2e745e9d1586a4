/*
 * Public entry point that turns a full name string into an IDecodedName through NameDecoder,
 * either throwing on bad input or reporting failure as false.
 */
using System;
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Exceptions;

namespace Vellalor.Activity.digiTICKET.Decoding.Name
{
    public static class DecodedName
    {
        /// <summary>
        /// Each kind of bad input raises its own exception: ArgumentNullException for null,
        /// ArgumentEmptyException for empty, and FormatException quoting the text when decoding
        /// fails.
        /// </summary>
        public static IDecodedName Parse([NotNull] string value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            if (value == string.Empty) { throw new ArgumentEmptyException(nameof(value)); }

            IDecodedName result;
            if (!NameDecoder.TryDecode(value, out result))
            {
                throw new FormatException("Cannot parse name '" + value + "'");
            }
            return result;
        }

        public static bool TryParse([NotNull] string value, out IDecodedName result)
        {
            result = null;
            // Null or empty input returns false before the decoder runs, leaving result null.
            return (!string.IsNullOrEmpty(value) && NameDecoder.TryDecode(value, out result));
        }
    }
}
