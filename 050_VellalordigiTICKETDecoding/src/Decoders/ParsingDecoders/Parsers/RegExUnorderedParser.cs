using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    /// <summary>
    /// <para>
    /// A RegEx unordered parser.
    /// </para>
    /// </summary>
    public class RegExUnorderedParser<TParsedValueKey>
        : RegExParserBase<TParsedValueKey>, IUnorderedParser<TParsedValueKey>
        where TParsedValueKey : struct, IConvertible
    {
        /// <summary>
        /// Each match starts by consuming a field delimiter, so the first field must also be
        /// preceded by one. For example, with ";" and item patterns A and B the result is
        /// ";(?:A|B)(?=;|$)".
        /// </summary>
        private const string DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_BEGIN = @"{0}(?:";
        /// <summary>
        /// The lookahead checks for the next delimiter without consuming it, so it stays available
        /// to start the next match. Without it, every other field would be skipped.
        /// </summary>
        private const string DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_END = @")(?={0}|$)";

        /// <summary>Initializes a new instance of the <see cref="RegExUnorderedParser{TParsedValueKey}" /> class.</summary>
        /// <param name="header">The header.</param>
        /// <param name="fieldDelimiter">The field delimiter.</param>
        /// <param name="footer">The footer.</param>
        public RegExUnorderedParser(string header, string fieldDelimiter, string footer)
            : base(header, fieldDelimiter, footer)
        {
        }

        /// <summary>
        /// <para>
        /// Gets the regular expression to match and capture elements.
        /// </para>
        /// </summary>
        /// <returns>
        /// The regular expression to match and capture elements.
        /// </returns>
        protected override Regex GetCaptureRegex()
        {
            // With no capturing maps, the pattern stays empty and the returned Regex matches an
            // empty string at every position.
            var result = string.Empty;
            var elementMaps = this.Where(x => x.IsCapturing).ToArray();
            if (elementMaps.Length > 0)
            {
                var patterns = new string[elementMaps.Length];
                for (var index = 0; index < elementMaps.Length; ++index)
                {
                    // The alternation keeps the order of the maps, and at a given position the
                    // first alternative that matches wins.
                    patterns[index] = elementMaps[index].GetCaptureItemPattern(this.FieldDelimiter);
                }
                // The delimiter is inserted as regex text, not escaped, so any regex
                // metacharacters in it act as regex syntax.
                result = string.Format(CultureInfo.InvariantCulture, DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_BEGIN, this.FieldDelimiter) +
                    string.Join("|", patterns) +
                    string.Format(CultureInfo.InvariantCulture, DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_END, this.FieldDelimiter);
            }
            return new Regex(result);
        }

        /// <summary>
        /// <para>
        /// Gets the regular expression to match the entire collection of data values.
        /// </para>
        /// </summary>
        /// <returns>
        /// The regular expression to match the entire collection of data values.
        /// </returns>
        protected override Regex GetCheckRegex()
        {
            // Header and footer are also inserted as regex text. The ".*" between them does not
            // cross line breaks under default options.
            return new Regex(string.Format(CultureInfo.InvariantCulture, "{0}.*{1}", this.Header, this.Footer));
        }

        /// <summary>
        /// Every element type gets the same unordered default pattern.
        /// </summary>
        protected override IDictionary<ElementType, DelimitedPattern> GetDefaultPatterns()
        {
            var result = new Dictionary<ElementType, DelimitedPattern>();
            var elementTypes = Enum.GetValues(typeof(ElementType));
            foreach (ElementType elementType in elementTypes)
            {
                DelimitedPattern pattern;
                switch (elementType)
                {
                    case ElementType.Text:
                        pattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Integer:
                        pattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Decimal:
                        pattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Date:
                        pattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Address:
                        pattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Name:
                        pattern = DelimitedPattern.UnorderedDefault;
                        break;
                    default:
                        // An ElementType value added without a case here makes this throw.
                        throw new ArgumentOutOfRangeException();
                }
                result.Add(elementType, pattern);
            }
            return result;
        }
    }
}
