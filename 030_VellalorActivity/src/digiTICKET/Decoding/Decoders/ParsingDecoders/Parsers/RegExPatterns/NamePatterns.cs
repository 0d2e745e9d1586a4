/*
 * Gives name fields the shared ordered and unordered DelimitedPattern defaults; each read returns
 * a newly built struct.
 */
namespace Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns
{
    /// <summary>
    /// Patterns used for decoding name elements.
    /// </summary>
    internal static class NamePatterns
    {
        public static DelimitedPattern OrderedDefault
        {
            get { return DelimitedPattern.OrderedDefault; }
        }

        public static DelimitedPattern UnorderedDefault
        {
            get { return DelimitedPattern.UnorderedDefault; }
        }
    }
}
