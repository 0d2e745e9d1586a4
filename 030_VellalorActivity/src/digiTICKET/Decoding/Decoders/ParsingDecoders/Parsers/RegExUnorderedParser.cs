/*
 * Parses records whose delimited fields may come in any order. The capture regex is one
 * alternation over all capturing elements, matched repeatedly by the base TryParse, which keeps
 * the first non-empty trimmed value for each group name. The check regex only looks for Header
 * followed later by Footer. Every ElementType defaults to the unordered pattern pair.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns;

namespace Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    /// <summary>
    /// A class to represent and parse physical media with mapped by regular expression elements out of order.
    /// </summary>
    /// <remarks>
    /// This class inherits from Collection because the key, in this case the FixedLengthElementMap.DecodedName,
    /// associated to a single collection element is specific to each implementation and should be chosen
    /// by the derived classes.
    /// </remarks>
    internal class RegExUnorderedParser : RegExBaseParser, IUnorderedParser
    {
        private const string DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_BEGIN = "{0}(?:";
        /// <summary>
        /// The lookahead ends each field at the next delimiter or at the end of the text without
        /// consuming the delimiter, so the following field still has its leading delimiter to
        /// match.
        /// </summary>
        private const string DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_END = ")(?={0}|$)";

        public RegExUnorderedParser(string header, string fieldDelimiter, string footer)
            : base(header, fieldDelimiter, footer)
        { }


        protected override Regex GetCaptureRegex()
        {
            var captureRegexText = string.Empty;
            // Only capturing maps take part; non-capturing ones add no alternative.
            var currentElements = this.Where(x => x.IsCapturing).ToArray();
            if (currentElements.Length > 0)
            {
                var elementsPartialsPatterns = new string[currentElements.Length];
                for (var index = 0; index < currentElements.Length; index++)
                {
                    elementsPartialsPatterns[index] = currentElements[index].GetCaptureItemPattern(FieldDelimiter);
                }
                // The result has the form delimiter(?:p1|p2|...)(?=delimiter|$). With no capturing
                // elements the pattern is empty and matches anything. The base TryParse then finds
                // only group "0", skips it, and returns a record with no values set.
                captureRegexText =
                    string.Format(CultureInfo.InvariantCulture, DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_BEGIN, FieldDelimiter) + //The group starter section
                    string.Join("|", elementsPartialsPatterns) + //The OR with all the elements
                    string.Format(CultureInfo.InvariantCulture, DEFAULT_CAPTURE_GROUP_UNORDERED_PATTERN_END, FieldDelimiter); //the group finalization section
            }
            return new Regex(captureRegexText);
        }

        protected override Regex GetCheckRegex()
        {
            // string.Format turns a null Header or Footer into an empty string, so with neither
            // set the pattern is ".*" and accepts any text.
            return new Regex(string.Format(CultureInfo.InvariantCulture, "{0}.*{1}", Header, Footer));
        }

        protected override IDictionary<ElementType, DelimitedPattern> GetDefaultPatterns()
        {
            var defaultPatterns = new Dictionary<ElementType, DelimitedPattern>();
            var currentElementTypes = Enum.GetValues(typeof(ElementType));
            foreach (ElementType currentElementType in currentElementTypes)
            {
                DelimitedPattern currentPattern;
                switch (currentElementType)
                {
                    case ElementType.Text:
                        currentPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Integer:
                        currentPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Decimal:
                        currentPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Date:
                        currentPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Address:
                        currentPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    case ElementType.Name:
                        currentPattern = DelimitedPattern.UnorderedDefault;
                        break;
                    default:
                        // Reached for any ElementType value not listed; it throws from the first
                        // DefaultPatterns read and again on every later read, since nothing gets
                        // cached.
                        throw new ArgumentOutOfRangeException();
                }
                defaultPatterns.Add(currentElementType, currentPattern);
            }
            return defaultPatterns;
        }
    }
}
