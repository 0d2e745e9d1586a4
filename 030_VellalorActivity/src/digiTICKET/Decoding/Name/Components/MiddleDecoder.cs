/*
 * Caps middle names at two words; word validation is inherited from NameBaseDecoder.
 */
namespace Vellalor.Activity.digiTICKET.Decoding.Name.Components
{
    internal class MiddleDecoder : NameBaseDecoder
    {
        private const int MAX_MIDDLE_NAMES = 2;
        protected override int MaxWords { get { return MAX_MIDDLE_NAMES; } }
    }
}
