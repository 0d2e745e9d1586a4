using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns;
using Vellalor.Activity.digiTICKET.System.Collections.Generic;
using CollectionBase = Vellalor.Activity.digiTICKET.System.Collections.Generic.CollectionBase<Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExElementMap>;

namespace Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    /// <summary>
    /// A base class to represent and parse physical media with mapped by regular expression elements.
    /// </summary>
    /// <remarks>
    /// This class inherits from Collection because the key, in this case the FixedLengthElementMap.DecodedName,
    /// associated to a single collection element is specific to each implementation and should be chosen
    /// by the derived classes.
    /// </remarks>
    internal abstract class RegExBaseParser : CollectionBase, IParser
    {
        /// <summary>
        /// Both regexes are built once from the maps present at first use; maps added later are not
        /// reflected in them.
        /// </summary>
        private Regex _CaptureRegex;
        private Regex _CheckRegex;

        private IDictionary<ElementType, DelimitedPattern> _DefaultPatterns;
        protected abstract Regex GetCaptureRegex();
        protected abstract Regex GetCheckRegex();
        protected abstract IDictionary<ElementType, DelimitedPattern> GetDefaultPatterns();


        /// <summary>
        /// Gets or sets the regular expression used to capture decoded names.
        /// </summary>
        private Regex CaptureRegex
        {
            get
            {
                EnsureCaptureRegex();
                return _CaptureRegex;
            }
        }

        /// <summary>
        /// Gets or sets the regular expression used to check if the physical media is supported by the regular expression.
        /// </summary>
        private Regex CheckRegex
        {
            get
            {
                EnsureCheckRegex();
                return _CheckRegex;
            }
        }

        public IDictionary<ElementType, DelimitedPattern> DefaultPatterns
        {
            get
            {
                EnsureDefaultPatterns();
                return _DefaultPatterns;
            }
        }

        public string FieldDelimiter { get; private set; }

        public string Footer { get; private set; }

        public string Header { get; private set; }


        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="header">The regular expression used to identify the header for the physical media</param>
        /// <param name="fieldDelimiter">The regular expression used to identify the fields delimiter for the physical media</param>
        /// <param name="footer">The regular expression used to identify the footer for the physical media</param>
        protected RegExBaseParser(string header, string fieldDelimiter, string footer)
        {
            Header = header;
            FieldDelimiter = fieldDelimiter;
            Footer = footer;
        }


        public bool TryParse(string value, out ParsedRecord result)
        {
            result = null;
            try
            {
                if (Supports(value))
                {
                    // Supports is checked against the check regex first, and only then is the
                    // capture regex applied to the same text.
                    var currentMatchCollection = CaptureRegex.Matches(value);
                    if (currentMatchCollection.Count > 0)
                    {
                        var currentParsedRecord = new ParsedRecord(this);
                        // Only named groups are used; numbered groups have names starting with a
                        // digit and are skipped.
                        foreach (var currentCaptureName in CaptureRegex.GetGroupNames().Where(x => !char.IsDigit(x[0])))
                        {
                            // For each name, the first match whose trimmed value is non-empty
                            // wins; later matches for that name are ignored, and a name with no
                            // non-empty value is left unset.
                            foreach (Match currentMatch in currentMatchCollection)
                            {
                                var currentValue = currentMatch.Groups[currentCaptureName].Value.Trim();
                                if (!string.IsNullOrEmpty(currentValue))
                                {
                                    currentParsedRecord[currentCaptureName].Value = currentValue;
                                    break;
                                }
                            }
                        }
                        // A record is returned once any match exists, even if no group held a
                        // value.
                        result = currentParsedRecord;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
            return (result != null);
        }

        /// <summary>
        /// Maps without their own pattern take the parser's default for their element type, so that
        /// default must cover every ElementType.
        /// </summary>
        protected override int AddItem(RegExElementMap item)
        {
            if (!item.DelimitedPattern.HasValue)
                item.DelimitedPattern = DefaultPatterns[item.ElementType];
            return base.AddItem(item);
        }

        private void EnsureCaptureRegex()
        {
            if (_CaptureRegex == null)
                _CaptureRegex = GetCaptureRegex();
        }

        private void EnsureCheckRegex()
        {
            if (_CheckRegex == null)
                _CheckRegex = GetCheckRegex();
        }

        private void EnsureDefaultPatterns()
        {
            if (_DefaultPatterns == null)
                _DefaultPatterns = GetDefaultPatterns();
        }

        /// <summary>
        /// Same defaulting as AddItem, so maps inserted at a position also get a pattern.
        /// </summary>
        protected override void InsertItem(int index, RegExElementMap item)
        {
            if (!item.DelimitedPattern.HasValue)
                item.DelimitedPattern = DefaultPatterns[item.ElementType];
            base.InsertItem(index, item);
        }

        private bool Supports(string value)
        {
            return CheckRegex.IsMatch(value);
        }

    }
}
