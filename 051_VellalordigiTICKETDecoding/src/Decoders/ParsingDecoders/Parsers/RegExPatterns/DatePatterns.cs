using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns
{
    /// <summary>
    /// Provides date patterns.
    /// </summary>
    static class DatePatterns
    {
        #region Single-Element Patterns

        /// <summary>
        /// Gets the default, complete, date pattern.
        /// </summary>
        public static DelimitedPattern OrderedDefault
        {
            // Both properties forward to DelimitedPattern's own values. Changing those values
            // changes what this class returns.
            get { return DelimitedPattern.OrderedDefault; }
        }

        /// <summary>
        /// Gets an unordered, complete, date pattern.
        /// </summary>
        public static DelimitedPattern UnorderedDefault
        {
            get { return DelimitedPattern.UnorderedDefault; }
        }

        #endregion
    }
}
