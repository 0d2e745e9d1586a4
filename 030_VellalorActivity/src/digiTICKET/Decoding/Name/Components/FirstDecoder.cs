/*
 * Limits a first name to at most two words; validation and casing come from NameBaseDecoder.
 */
using Vellalor.Activity.digiTICKET.Decoding.Address;

namespace Vellalor.Activity.digiTICKET.Decoding.Name.Components
{
    internal class FirstDecoder : NameBaseDecoder
    {
        private const int MAX_FIRST_NAMES = 2;
        protected override int MaxWords { get { return MAX_FIRST_NAMES; } }
    }
}
