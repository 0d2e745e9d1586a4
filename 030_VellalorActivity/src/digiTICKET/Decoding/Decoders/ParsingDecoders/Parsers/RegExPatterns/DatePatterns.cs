/*
 * Gives date fields the shared ordered and unordered DelimitedPattern defaults; each read returns
 * a newly built struct.
 */
namespace Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns
{
    /// <summary>
    /// Patterns used for decoding date elements.
    /// </summary>
    internal static class DatePatterns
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
