/*
 * Sets the word limit for first names to two by overriding the MaxWords value that NameBaseDecoder
 * declares.
 */
using Vellalor.digiTICKET.Decoding.Name.FullName;

namespace Vellalor.digiTICKET.Decoding.Name.Components
{
    internal class FirstDecoder : NameBaseDecoder
    {
        private const int MAX_FIRST_NAMES = 2;

        #region Methods: Protected / Decode

        protected override int MaxWords
        {
            get
            {
                return MAX_FIRST_NAMES;
            }
        }

        #endregion
    }
}
