/*
 * Holds the shared text encoding, UTF-8 without a byte-order mark, used wherever the activity code
 * turns strings into bytes.
 */
using System.Text;

namespace Vellalor.Activity.Utils.Encoding
{
    public static class VellalorEncoding
    {
        private static System.Text.Encoding _Utf8NoBomEncoding = new System.Text.UTF8Encoding(false);
        /// <summary>
        /// Static initializers run in textual order, so _Utf8NoBomEncoding is already set here;
        /// moving this line above it would leave Default null.
        /// </summary>
        private static System.Text.Encoding _Default = Vellalor.Activity.Utils.Encoding.VellalorEncoding.Utf8NoBomEncoding;

        public static System.Text.Encoding Default { get => _Default; }
        public static System.Text.Encoding Utf8NoBomEncoding { get => _Utf8NoBomEncoding; }
    }
}
