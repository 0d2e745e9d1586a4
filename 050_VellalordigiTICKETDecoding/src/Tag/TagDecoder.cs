/*
 * Turns bytes into a Tag by decoding them with the given encoding and keeping the text only if
 * IsValid accepts it; the string overload does the same check without decoding.
 */
using System.Text;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Tag
{
    public class TagDecoder : Decoder<ITagDecoder, IDecodedTag>, ITagDecoder
    {
        public override DecoderPriorities Priority => DecoderPriorities.LastResort;

        public override bool TryDecode(byte[] value, Encoding encoding, out IDecodedTag result)
        {
            result = null;

            // Null or empty bytes, or a null encoding, return false with a null result.
            if (value != null && value.Length > 0 && encoding != null)
            {
                string tagString = encoding.GetString(value, 0, value.Length);
                
                if (IsValid(tagString))
                {
                    result = new Tag(tagString);
                }
            }

            return result != null;
        }

        public static bool IsValid(string tagString)
        {
            // Without a separator, the first branch accepts any 2 to 7 uppercase letters or
            // digits, such as "AB123"; with a separator, the prefix length limits the suffix
            // length, so "AB-123" passes.
            return RegexProvider.Default.GetItem(@"^(?:[A-Z\d]{1}[-\s]?[A-Z\d]{1,6}|[A-Z\d]{2}[-\s][A-Z\d]{1,5}|[A-Z\d]{3}[-\s][A-Z\d]{1,4}|[A-Z\d]{4}[-\s][A-Z\d]{1,5}|[A-Z\d]{5}[-\s][A-Z\d]{1,6}|[A-Z\d]{6}[-\s][A-Z\d]{1})$", RegexOptions.None).IsMatch(tagString);
        }

        public static bool TryDecode(string value, out IDecodedTag result)
        {
            result = IsValid(value) ? new Tag(value) : null;
            return result != null;
        }
    }
}
