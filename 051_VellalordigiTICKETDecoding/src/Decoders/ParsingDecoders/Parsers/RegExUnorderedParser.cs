/*
 * Builds the regular expressions for records whose fields may come in any order. The check regex
 * only asks for the header followed somewhere by the footer. The capture regex is one alternation
 * of every capturing map's item pattern. Each attempt starts at a field delimiter and ends before
 * the next delimiter or the end of input, so each match yields one field. Each element type the
 * default switch lists gets the unordered default pattern.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    internal class RegExUnorderedParser : RegExBaseParser, IUnorderedParser
    {
        #region Constants

        private const string DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_BEGIN = @"{0}(?:";
        private const string DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_END = @")(?={0}|$)";

        #endregion

        #region Constructors

        public RegExUnorderedParser(string header, string fieldDelimiter, string footer)
            : base(header, fieldDelimiter, footer)
        {
        }

        #endregion

        #region Protected Methods

        protected override System.Text.RegularExpressions.Regex GetCheckRegex()
        {
            // Header and footer go in as regex text without escaping, and a null footer formats as
            // empty, so the header alone is tested.
            return new System.Text.RegularExpressions.Regex(string.Format(CultureInfo.InvariantCulture, "{0}.*{1}", Header, Footer));
        }

        protected override System.Text.RegularExpressions.Regex GetCaptureRegex()
        {
            string regexString = string.Empty;

            // Only capturing maps contribute; with none, the pattern stays empty, matches at every
            // position and captures no named groups.
            var maps = this.Where(x => x.IsCapturing).ToArray();
            if (maps.Length > 0)
            {
                var unorderedPatterns = new string[maps.Length];
                for (var index = 0; index < maps.Length; index++)
                {
                    unorderedPatterns[index] = maps[index].GetCaptureItemPattern(FieldDelimiter);
                }
                // For delimiter \n and item patterns A and B this gives \n(?:A|B)(?=\n|$): the
                // lookahead ends each lazy capture at the next delimiter without consuming it, so
                // the next field's match can start there.
                regexString = string.Format(CultureInfo.InvariantCulture, DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_BEGIN, FieldDelimiter)
                              + string.Join("|", unorderedPatterns)
                              + string.Format(CultureInfo.InvariantCulture, DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_END, FieldDelimiter);
            }

            return new System.Text.RegularExpressions.Regex(regexString);
        }

        protected override IDictionary<ElementType, DelimitedPattern> GetDefaultPatterns()
        {
            var capturePatterns = new Dictionary<ElementType, DelimitedPattern>();
            var elementTypes = EnumCF.GetValues(typeof(ElementType));
            foreach (ElementType elementType in elementTypes)
            {
                DelimitedPattern delimitedPattern;
                switch (elementType)
                {
                    case ElementType.Text:
                        delimitedPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Integer:
                        delimitedPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Decimal:
                        delimitedPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Date:
                        delimitedPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Address:
                        delimitedPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Name:
                    case ElementType.Required:
                        delimitedPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    default:
                        // An ElementType with no case here throws when the defaults are first
                        // built.
                        throw new ArgumentOutOfRangeException();
                }
                capturePatterns.Add(elementType, delimitedPattern);
            }
            return capturePatterns;
        }

        #endregion
    }
}
