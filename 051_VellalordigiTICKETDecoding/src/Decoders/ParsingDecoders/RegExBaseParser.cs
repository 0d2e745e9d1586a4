/*
 * Keeps an ordered list of element maps and parses text with a check regex and a capture regex
 * that subclasses build from those maps. Both regexes are built on the first TryParse and cached
 * in fields, so maps added or replaced afterwards are ignored; all maps must be in place before
 * parsing starts. The check match alone decides success. The capture groups are then copied into a
 * ParsedRecord.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders
{
    abstract class RegExBaseParser : IEnumerable<RegExElementMap>, IParser
    {
        Regex _captureRegex;
        Regex _checkRegex;
        /// <summary>
        /// List order is the order in which ordered parsers write the maps into their patterns, and
        /// the order in which capture groups are paired with maps.
        /// </summary>
        readonly List<RegExElementMap> _maps = new List<RegExElementMap>();

        protected RegExBaseParser(string header, string fieldDelimiter, string footer)
        {
            Header = header;
            FieldDelimiter = fieldDelimiter;
            Footer = footer;
        }

        public int Count
        {
            get
            {
                return _maps.Count;
            }
        }

        protected string Header
        {
            get;
            private set;
        }

        protected string FieldDelimiter
        {
            get;
            private set;
        }

        protected string Footer
        {
            get;
            private set;
        }

        public RegExElementMap this[int index]
        {
            get
            {
                return _maps[index];
            }

            set
            {
                _maps[index] = value;
            }
        }

        public void Add(RegExElementMap item)
        {
            _maps.Add(item);
        }

        public bool TryParse(string value, out ParsedRecord result)
        {
            result = null;

            if (_checkRegex == null)
            {
                _checkRegex = GetCheckRegex();
            }

            if (_captureRegex == null)
            {
                _captureRegex = GetCaptureRegex();
            }

            Match match = _checkRegex.Match(value);
            if (match.Success)
            {
                result = new ParsedRecord();

                Match captureMatch = _captureRegex.Match(value);
                // Group 0 is the whole match, so group i is paired with the map at position i - 1;
                // a group without a map is added under field 0.
                for (int i = 0; i < captureMatch.Groups.Count; i++)
                {
                    RegExElementMap map = null;

                    result.Add(_maps.TryGetValue(i - 1, out map) ? map.FieldEnum : 0, captureMatch.Groups[i].Value);
                }
            }

            return match.Success;
        }

        public IEnumerator<RegExElementMap> GetEnumerator()
        {
            return _maps.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected abstract Regex GetCaptureRegex();

        protected abstract Regex GetCheckRegex();

        protected abstract IDictionary<ElementType, RegExPatterns.DelimitedPattern> GetDefaultPatterns();
    }
}
