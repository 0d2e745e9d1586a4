/*
 * Exposes the same ordered and unordered default pattern pairs as DelimitedPattern, each read
 * returning a new copy.
 */
namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns
{
    internal static class NamePatterns
    {
        public static DelimitedPattern OrderedDefault
        {
            get
            {
                return DelimitedPattern.OrderedDefault;
            }
        }

        public static DelimitedPattern UnorderedDefault
        {
            get
            {
                return DelimitedPattern.UnorderedDefault;
            }
        }
    }
}
