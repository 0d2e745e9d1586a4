/*
 * Parses one record with regular expressions that derived parsers build from the element maps this
 * parser holds as a collection. Adding or inserting a map without a DelimitedPattern gives it the
 * default pattern for its element type. The check regex, the capture regex and the default
 * patterns are each built on first use and then kept. Maps added after the capture regex is first
 * used therefore do not change it. TryParse tests the whole input with the check regex, then
 * copies each named group's first non-empty trimmed value into a ParsedRecord built from the maps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers.RegExPatterns;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
    internal abstract class RegExBaseParser : System.Collections.Generic.CollectionBase<RegExElementMap>, IParser
    {
        #region Private Data

        /// <summary>
        /// Each field stays null until its property is first read, then keeps what the abstract
        /// builder returned.
        /// </summary>
        private Regex _CaptureRegex;
        private Regex _CheckRegex;
        private IDictionary<ElementType, DelimitedPattern> _DefaultPatterns;

        #endregion

        #region Properties

        private Regex CaptureRegex
        {
            get
            {
                EnsureCaptureRegex();
                return _CaptureRegex;
            }
        }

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

        #endregion

        #region Constructors

        protected RegExBaseParser(string header, string fieldDelimiter, string footer)
        {
            Header = header;
            FieldDelimiter = fieldDelimiter;
            Footer = footer;
        }

        #endregion

        #region Public Methods

        public bool TryParse(string value, out ParsedRecord result)
        {
            result = null;
            try
            {
                // Input the check regex rejects skips all capture work and gives false; a null
                // value makes IsMatch throw, which the catch below also turns into false.
                if (Supports(value))
                {
                    var matches = CaptureRegex.Matches(value);
                    // Zero matches also gives false, even when the check regex passed.
                    if (matches.Count > 0)
                    {
                        var gatheredElements = new ParsedRecord(Enumerable.Cast<ElementMap>(this));
                        // Group names starting with a digit are the unnamed numbered groups and
                        // are skipped; each named group is looked up in the record by its name.
                        foreach (var elementKey in CaptureRegex.GetGroupNames().Where(x => !char.IsDigit(x[0])))
                        {
                            foreach (Match match in matches)
                            {
                                // Matches are scanned in order and the first non-empty trimmed
                                // value wins, e.g. values " ", "ABC", "XYZ" across three matches
                                // give "ABC".
                                var groupValue = match.Groups[elementKey].Value.Trim();
                                if (!string.IsNullOrEmpty(groupValue))
                                {
                                    gatheredElements[elementKey].Value = groupValue;
                                    break;
                                }
                            }
                        }
                        result = gatheredElements;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is reported at debug importance and leaves result null, so the
                // caller gets false instead of an exception.
                ExceptionHandler.Handle(ex, ErrorImportance.Debug);
            }
            return result != null;
        }

        protected override int AddItem(RegExElementMap item)
        {
            // Only maps with no explicit pattern get the default; an element type missing from the
            // defaults makes the dictionary indexer throw KeyNotFoundException.
            if (!item.DelimitedPattern.HasValue)
            {
                item.DelimitedPattern = DefaultPatterns[item.ElementType];
            }
            return base.AddItem(item);
        }

        #endregion

        #region Protected Methods

        protected abstract Regex GetCaptureRegex();

        protected abstract Regex GetCheckRegex();

        protected abstract IDictionary<ElementType, DelimitedPattern> GetDefaultPatterns();

        #endregion

        #region Private Methods

        private void EnsureCaptureRegex()
        {
            if (_CaptureRegex == null)
            {
                _CaptureRegex = GetCaptureRegex();
            }
        }

        private void EnsureCheckRegex()
        {
            if (_CheckRegex == null)
            {
                _CheckRegex = GetCheckRegex();
            }
        }

        private void EnsureDefaultPatterns()
        {
            if (_DefaultPatterns == null)
            {
                _DefaultPatterns = GetDefaultPatterns();
            }
        }

        /// <summary>
        /// Same default filling as AddItem, so maps inserted at an index get it too.
        /// </summary>
        protected override void InsertItem(int index, RegExElementMap item)
        {
            if (!item.DelimitedPattern.HasValue)
            {
                item.DelimitedPattern = DefaultPatterns[item.ElementType];
            }
            base.InsertItem(index, item);
        }

        private bool Supports(string value)
        {
            return CheckRegex.IsMatch(value);
        }

        #endregion
    }
}
