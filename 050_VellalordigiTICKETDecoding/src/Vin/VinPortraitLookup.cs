/*
 * Answers portrait-code lookups with no matches: each call returns false with a null result.
 */
namespace Vellalor.digiTICKET.Decoding.Vin
{
    internal static class VinPortraitLookup
    {
        internal static bool TryGetValue(string portraitCode, out string result)
        {
            result = null;
            return false;
        }
    }
}
