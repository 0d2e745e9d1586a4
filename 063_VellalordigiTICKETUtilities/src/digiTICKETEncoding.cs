/*
 * Exposes a single shared UTF-8 encoding that writes no byte-order mark.
 */
using System.Text;

namespace Vellalor.digiTICKET.Utilities
{
    // We always use UTF8-NoBom.
    public static class digiTICKETEncoding
    {
        private static System.Text.Encoding _Utf8NoBomEncoding = new UTF8Encoding(false);
        /// <summary>
        /// Relies on declaration order: _Utf8NoBomEncoding is initialized first, otherwise Default
        /// would be null.
        /// </summary>
        private static System.Text.Encoding _Default = Utf8NoBomEncoding;
        public static System.Text.Encoding Default
        {
            get
            {
                return _Default;
            }
        }
        public static System.Text.Encoding Utf8NoBomEncoding
        {
            get
            {
                return _Utf8NoBomEncoding;
            }
        }
    }
}
