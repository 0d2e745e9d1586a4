/*
 * Builds the two regular expressions RegExBaseParser needs from the header, field delimiter,
 * footer and element maps, taken in the order the maps were added. The check pattern strings the
 * header, every map's check item and the footer together to confirm the text's layout. The capture
 * pattern uses each map's capture item so that each field lands in its own group. Every element
 * type gets the same ordered default pattern.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    class RegExOrderedParser : RegExBaseParser, IOrderedParser
    {
        public RegExOrderedParser(string header, string fieldDelimiter, string footer) : base(header, fieldDelimiter, footer)
        {
        }

        protected override Regex GetCheckRegex()
        {
            StringBuilder patternBuilder = new StringBuilder();

            // Header and footer are appended as regex source without escaping, so they must be
            // written as patterns.
            if (!string.IsNullOrEmpty(Header))
            {
                patternBuilder.Append(Header);
            }

            // With no maps, the pattern is just header and footer. With maps, FieldDelimiter must
            // be non-null and each item pattern must end with the exact FieldDelimiter text,
            // because the last one is trimmed by that length.
            if (Count > 0)
            {
                foreach (RegExElementMap map in this)
                {
                    patternBuilder.Append(map.GetCheckItemPattern(FieldDelimiter));
                }
                // remove trailing field delimiter
                patternBuilder = patternBuilder.Remove(patternBuilder.Length - FieldDelimiter.Length, FieldDelimiter.Length);
            }

            if (!string.IsNullOrEmpty(Footer))
            {
                patternBuilder.Append(Footer);
            }

            string pattern = patternBuilder.ToString();

            // Match does not anchor this pattern, so any start or end anchoring must come from the
            // header, footer or item patterns.
            return new Regex(pattern);
        }

        /// <summary>
        /// Capture pattern has no header and ends with the optional footer and the end of the text;
        /// its groups are read in map order by the base parser.
        /// </summary>
        protected override Regex GetCaptureRegex()
        {
            StringBuilder patternBuilder = new StringBuilder();

            // With no maps the pattern stays empty, which matches any text and yields only group
            // 0.
            if (Count > 0)
            {
                foreach (RegExElementMap map in this)
                {
                    patternBuilder.Append(map.GetCaptureItemPattern(FieldDelimiter));
                }
                // remove trailing field delimiter
                patternBuilder = patternBuilder.Remove(patternBuilder.Length - FieldDelimiter.Length, FieldDelimiter.Length);
                // the last lazy capture runs to the footer or the end of the text
                if (!string.IsNullOrEmpty(Footer))
                {
                    patternBuilder.Append("(?:" + Footer + ")?");
                }
                patternBuilder.Append("$");
            }
            string pattern = patternBuilder.ToString();
            return new Regex(pattern);
        }

        protected override IDictionary<ElementType, RegExPatterns.DelimitedPattern> GetDefaultPatterns()
        {
            var defaultPatterns = new Dictionary<ElementType, RegExPatterns.DelimitedPattern>();
            // Every value returned for ElementType needs an entry; a value with no case throws
            // ArgumentOutOfRangeException, so a new enum member needs a case here.
            foreach (ElementType elementType in System.EnumCF.GetValues(typeof(ElementType)))
            {
                switch (elementType)
                {
                    case ElementType.Text:
                        defaultPatterns.Add((ElementType)elementType, RegExPatterns.DelimitedPattern.OrderedDefault);
                        break;
                    case ElementType.Integer:
                        defaultPatterns.Add((ElementType)elementType, RegExPatterns.DelimitedPattern.OrderedDefault);
                        break;
                    case ElementType.Decimal:
                        defaultPatterns.Add((ElementType)elementType, RegExPatterns.DelimitedPattern.OrderedDefault);
                        break;
                    case ElementType.Date:
                        defaultPatterns.Add((ElementType)elementType, RegExPatterns.DelimitedPattern.OrderedDefault);
                        break;
                    case ElementType.Address:
                        defaultPatterns.Add((ElementType)elementType, RegExPatterns.DelimitedPattern.OrderedDefault);
                        break;
                    case ElementType.Name:
                    // Name and Required share one case; all seven types map to OrderedDefault.
                    case ElementType.Required:
                        defaultPatterns.Add((ElementType)elementType, RegExPatterns.DelimitedPattern.OrderedDefault);
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
            return defaultPatterns;
        }
    }
}
