using System.Text.RegularExpressions;
using Vellalor.Activity.digiTICKET.Utilities.Providers;

namespace Vellalor.Activity.digiTICKET.Decoding.Tag
{
    /// <summary>
    ///     Decoder for vehicle license plates or Registration numbers as they are often known.
    /// </summary>
    public class TagDecoder : Decoder<ITagDecoder, IDecodedTag>, ITagDecoder
    {
        #region Properties

        /// <summary>
        ///     The priority of this decoder.
        /// </summary>
        public override DecoderPriorities Priority => DecoderPriorities.LastResort;

        #endregion

        #region Methods

        /// <summary>
        ///     Try to decode byte and encoding.
        /// </summary>
        /// <param name="value">Value written to some magnetic stripe.</param>
        /// <param name="encoding">The encoding of the value on the magnetic stripe.</param>
        /// <param name="result">A decoded Tag Object.</param>
        /// <returns>True if the value can be decoded, false otherwise.</returns>
        public override bool TryDecode(byte[] value, global::System.Text.Encoding encoding, out IDecodedTag result)
        {
            // Result is null and the method returns false for null, empty or undecodable bytes, or
            // a missing encoding.
            result = null;

            if (value != null && value.Length != 0 && encoding != null)
            {
                // Grab the string buffer by interpreting the byte buffer using the the provided encoding.
                string tagString = encoding.GetString(value, 0, value.Length);

                if (IsValid(tagString))
                {
                    result = new Tag(tagString);
                }
            }

            return result != null;
        }

        /// <summary>
        ///     Check whether a tag string matches a tag pattern.
        /// </summary>
        /// <param name="tagString">The tag string to check.</param>
        /// <returns>True if the string is a valid tag, false otherwise.</returns>
        public static bool IsValid(string tagString)
        {
            // Uppercase letters and digits only, with at most one hyphen or space. With no
            // separator the plate is 2 to 7 characters long, for example "ABC1234" matches, while
            // "abc123" fails because the regex is case-sensitive. With a separator, the two halves
            // allow up to 6 plus 1, or 5 plus 6 characters, as in "ABCDE-123456".
            return RegexProvider.Default.GetItem(@"^(?:[A-Z\d]{1}[-\s]?[A-Z\d]{1,6}|[A-Z\d]{2}[-\s][A-Z\d]{1,5}|[A-Z\d]{3}[-\s][A-Z\d]{1,4}|[A-Z\d]{4}[-\s][A-Z\d]{1,5}|[A-Z\d]{5}[-\s][A-Z\d]{1,6}|[A-Z\d]{6}[-\s][A-Z\d]{1})$", RegexOptions.None).IsMatch(tagString);
        }

        /// <summary>
        ///     Try to decode value as a tag.
        /// </summary>
        /// <param name="value">Value to decode.</param>
        /// <param name="result">A decoded Tag.</param>
        /// <returns>True if the value can be decoded as a tag, false otherwise.</returns>
        public static bool TryDecode(string value, out IDecodedTag result)
        {
            // Goes straight to the pattern without checking for null or empty; the empty string
            // never matches.
            result = IsValid(value) ? new Tag(value) : null;
            return result != null;
        }
        
        #endregion
    }
}
