/*
 * Builds a check regex and a capture regex from the element maps in collection order, so fields
 * must appear in the text in the order the maps were added. The check regex is Header, each
 * element's check pattern, then Footer. The capture regex leaves out Header, lets Footer be absent
 * and is anchored at the end. Every ElementType defaults to the ordered pattern pair.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns;

namespace Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    /// <summary>
    /// A class to represent and parse physical media with mapped by regular expression elements in order.
    /// </summary>
    /// <remarks>
    /// This class inherits from Collection because the key, in this case the FixedLengthElementMap.DecodedName,
    /// associated to a single collection element is specific to each implementation and should be chosen
    /// by the derived classes.
    /// </remarks>
    internal class RegExOrderedParser : RegExBaseParser, IOrderedParser
    {
        public RegExOrderedParser(string header, string fieldDelimiter, string footer)
            : base(header, fieldDelimiter, footer)
        { }


        /// <summary>
        /// Appends each element's pattern built with the delimiter, then cuts the last
        /// FieldDelimiter.Length characters so the final field is not followed by a delimiter. With
        /// no elements the pattern stays empty and matches any text.
        /// </summary>
        protected override Regex GetCaptureRegex()
        {
            var captureRegexTextBuilder = new StringBuilder();
            if (Count > 0)
            {
                foreach (var currentElement in this)
                {
                    captureRegexTextBuilder.Append(currentElement.GetCaptureItemPattern(FieldDelimiter));
                }
                captureRegexTextBuilder.Remove(captureRegexTextBuilder.Length - FieldDelimiter.Length, FieldDelimiter.Length);
                if (!string.IsNullOrEmpty(Footer))
                {
                    // The footer group is optional, so capture still succeeds when the text ends
                    // without a footer.
                    captureRegexTextBuilder.Append("(?:" + Footer + ")?");
                }
                // Without "$" the last lazy group could stop after zero characters; with it, that
                // group runs up to the footer or the end of the text.
                captureRegexTextBuilder.Append("$");
            }
            return new Regex(captureRegexTextBuilder.ToString());
        }

        protected override Regex GetCheckRegex()
        {
            var checkRegexTextBuilder = new StringBuilder();
            // The header is required only in the check regex; the pattern has no anchors, so
            // IsMatch can find it anywhere in the text.
            if (!string.IsNullOrEmpty(Header))
            {
                checkRegexTextBuilder.Append(Header);
            }
            if (Count > 0)
            {
                foreach (var currentElement in this)
                {
                    checkRegexTextBuilder.Append(currentElement.GetCheckItemPattern(FieldDelimiter));
                }
                // Same trailing-delimiter cut as in GetCaptureRegex; the Count check keeps an
                // empty builder from being trimmed.
                checkRegexTextBuilder.Remove(checkRegexTextBuilder.Length - FieldDelimiter.Length, FieldDelimiter.Length);
            }
            if (!string.IsNullOrEmpty(Footer))
            {
                checkRegexTextBuilder.Append(Footer);
            }
            return new Regex(checkRegexTextBuilder.ToString());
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
                        currentPattern = DelimitedPattern.OrderedDefault;
                        break;
                    case ElementType.Integer:
                        currentPattern = DelimitedPattern.OrderedDefault;
                        break;
                    case ElementType.Decimal:
                        currentPattern = DelimitedPattern.OrderedDefault;
                        break;
                    case ElementType.Date:
                        currentPattern = DelimitedPattern.OrderedDefault;
                        break;
                    case ElementType.Address:
                        currentPattern = DelimitedPattern.OrderedDefault;
                        break;
                    case ElementType.Name:
                        currentPattern = DelimitedPattern.OrderedDefault;
                        break;
                    default:
                        // Reached for any ElementType value not listed above. The exception
                        // surfaces when DefaultPatterns is read from AddItem or InsertItem for an
                        // element without its own pattern, and it recurs on later reads because
                        // nothing gets cached.
                        throw new ArgumentOutOfRangeException();
                }
                defaultPatterns.Add(currentElementType, currentPattern);
            }
            return defaultPatterns;
        }
    }
}
