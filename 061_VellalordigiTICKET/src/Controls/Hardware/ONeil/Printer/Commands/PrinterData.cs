/*
 * Sends one escape-prefixed query to a printer, collects the reply up to the first '}' and turns
 * it into a case-insensitive name/value table that derived commands read through typed helpers. A
 * derived type supplies the query text, reply header and description, and registers its known
 * fields with AddName, whose order drives the text output. Update must store the printer and
 * timeout before anything reads QueriedValues, because the first read sends the query and caches
 * the parsed table. Refresh drops the cache so the next read queries again. Valid, ToString,
 * GetHashCode, QueryResults and every parse helper go through that cache, so any of them can
 * trigger the printer round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Vellalor.digiTICKET.Controls.Hardware.Printer;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Controls.Hardware.ONeil.Printer.Commands
{
    internal abstract class PrinterData
    {
        private const string ESC = "\u001B";
        /// <summary>
        /// Matches name:value pairs separated by commas: the name is any run without ':', the value
        /// any run without ',', and trailing commas are consumed, so 'A:1,B:2' yields A=1 and B=2.
        /// </summary>
        private const string CAPTURE_PATTERN = @"(?<name>[^:]+):(?<value>[^,]*),*";
        private const string NAME = "name";
        private const string VALUE = "value";
        private const string END_RESPONSE = "}";

        /// <summary>
        /// Known field names mapped to their descriptions; lookups ignore case, so 'ab' and 'AB'
        /// count as the same field.
        /// </summary>
        protected Dictionary<string, string> Names = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
        /// <summary>
        /// Registration order of the names in Names, which the dictionary does not keep;
        /// QueryResults and ToString list known fields in this order.
        /// </summary>
        private List<string> _NamesOrder = new List<string>();
        private IPrinter _Printer;
        private TimeSpan _Timeout;

        /// <summary>
        /// Parsed reply, null until the first read and again after Refresh.
        /// </summary>
        private Dictionary<string, string> _QueriedValues;
        protected Dictionary<string, string> QueriedValues
        {
            get
            {
                if (_QueriedValues == null)
                {
                    // If the reply times out, QueryPrinter returns null, which reaches the parser
                    // as an empty reply.
                    _QueriedValues = ParseQueryResults(QueryPrinter(_Printer, _Timeout, Query) ?? string.Empty);
                }
                return _QueriedValues;
            }
        }

        public abstract string QueryDescription { get; }
        protected abstract string QueryResponseHeader { get; }
        protected abstract string InternalQuery { get; }

        /// <summary>
        /// The escape character followed by the derived command's text; this is what QueryPrinter
        /// encodes and writes.
        /// </summary>
        public string Query
        {
            get { return ESC + InternalQuery; }
        }

        /// <summary>
        /// True once the reply parsed into at least one pair; an empty, unmatched or timed-out
        /// reply gives false. Reading it queries the printer if nothing is cached.
        /// </summary>
        public virtual bool Valid
        {
            get
            {
                return (QueriedValues.Count > 0);
            }
        }

        /// <summary>
        /// Only stores the printer and timeout; no query is sent until QueriedValues is read. It
        /// does not clear an existing cache, so a new printer is only queried after Refresh.
        /// </summary>
        internal void Update(IPrinter printer, TimeSpan timeout)
        {
            _Printer = printer;
            _Timeout = timeout;
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated name (ignoring case) before the order list changes,
        /// so Names and _NamesOrder stay in step.
        /// </summary>
        protected void AddName(string name, string description)
        {
            Names.Add(name, description);
            _NamesOrder.Add(name);
        }

        /// <summary>
        /// Hashes the 'L' text, which includes the queried values, so computing it may query the
        /// printer and the hash changes after a Refresh that returns different values.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
        #region Parse Methods
        /// <summary>
        /// True only when the name is present with a non-empty value; a field reported as 'X:'
        /// counts as absent here.
        /// </summary>
        protected bool Exists(string name)
        {
            string value;
            return (QueriedValues.TryGetValue(name, out value) && !string.IsNullOrEmpty(value));
        }
        /// <summary>
        /// Succeeds for any present name, even one with an empty value.
        /// </summary>
        protected bool TryParse(string name, out string result)
        {
            return QueriedValues.TryGetValue(name, out result);
        }
        /// <summary>
        /// A missing name returns false with result false; a present one must match one of the two
        /// given strings.
        /// </summary>
        protected bool TryParse(string name, string trueValue, string falseValue, out bool result)
        {
            bool exists;
            string value;

            if (QueriedValues.TryGetValue(name, out value))
            {
                // May throw an argument exception
                result = ValueIsEitherOr(value, trueValue, falseValue);
                exists = true;
            }
            else
            {
                result = false;
                exists = false;
            }
            return exists;
        }
        /// <summary>
        /// Null when the name is missing; an empty value comes back as an empty string.
        /// </summary>
        protected string ParseExistsString(string name)
        {
            string result;
            return TryParse(name, out result) ? result : null;
        }
        /// <summary>
        /// Null when the name is missing, otherwise the mapped boolean; a value matching neither
        /// string still throws.
        /// </summary>
        protected bool? ParseExistsBool(string name, string trueValue, string falseValue)
        {
            bool value;
            bool? result;

            if (!TryParse(name, trueValue, falseValue, out value))
            {
                result = default(bool?);
            }
            else
            {
                result = value;
            }
            return result;
        }
        /// <summary>
        /// Null when the name is missing or when Int64CF.TryParse rejects the text.
        /// </summary>
        protected long? ParseExistsLong(string name)
        {
            long? result;
            long value;

            string data;

            if (QueriedValues.TryGetValue(name, out data) && Int64CF.TryParse(data, out value))
            {
                result = value;
            }
            else
            {
                result = default(long?);
            }
            return result;
        }
        protected string ParseString(string name)
        {
            string result;

            if (!QueriedValues.TryGetValue(name, out result))
            {
                result = null;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Lists known fields present in the reply as name, tab, value in registration order, then
        /// each unregistered field as Unknown1, Unknown2 and so on with its value; the unregistered
        /// names themselves are not included, and registered names missing from the reply are left
        /// out.
        /// </summary>
        public virtual List<string> QueryResults()
        {
            List<string> results = new List<string>();

            string value;

            foreach (var name in _NamesOrder)
            {
                if (QueriedValues.TryGetValue(name, out value))
                {
                    results.Add(string.Format("{0}\t{1}", name, value));
                }
            }

            int unknownCount = 1;
            foreach (var queriedValue in QueriedValues.Where(x => !Names.ContainsKey(x.Key)))
            {
                results.Add(string.Format("Unknown{0}\t{1}", unknownCount, queriedValue.Value));
                unknownCount++;
            }

            return results;
        }

        /// <summary>
        /// Derived types override this to strip reply framing or use other separators; the base
        /// form applies the comma pattern to the whole raw reply.
        /// </summary>
        protected virtual Dictionary<string, string> ParseQueryResults(string queryResults)
        {
            return GetCapturedSettings(queryResults, CAPTURE_PATTERN);
        }
        /// <summary>
        /// Each match adds one pair, with the value trimmed but the name kept as matched. A name
        /// seen twice, ignoring case, throws InvalidOperationException, which leaves the cache null
        /// so the next read queries again. Text without any ':' produces an empty table.
        /// </summary>
        protected Dictionary<string, string> GetCapturedSettings(string queryResults, string capturePattern)
        {
            Dictionary<string, string> captures = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
            Regex regex = new Regex(capturePattern, RegexOptions.Singleline);

            for (var match = regex.Match(queryResults); match.Success; match = match.NextMatch())
            {
                string name = match.Groups[NAME].ToString();

                string value = match.Groups[VALUE].ToString().Trim();
                if (captures.ContainsKey(name))
                {
                    throw new InvalidOperationException(string.Format("Duplicate parameter '{0}' found in query '{1}': {2}", name, InternalQuery, queryResults));
                }

                captures.Add(name, value);
            }

            return captures;
        }

        public override string ToString()
        {
            return ToString("L");
        }

        /// <summary>
        /// 'L' prints the description, then each present known field as description, name and
        /// value, then unregistered fields flagged as unknown; 'S' prints bare name: value lines.
        /// Any other format throws ArgumentException.
        /// </summary>
        public virtual string ToString(string format)
        {
            var result = new StringBuilder();

            switch (format)
            {
                case "L":
                    result.Append(QueryDescription + "\n");
                    foreach (var field in _NamesOrder.Where(x => QueriedValues.ContainsKey(x)))
                    {
                        result.AppendFormat("\t{0}({1}): {2}\n", Names[field], field, QueriedValues[field]);
                    }
                    foreach (var invalidItem in QueriedValues.Where(x => !Names.ContainsKey(x.Key)))
                    {
                        result.AppendFormat("\t*** Unknown Parameter({0}): {1}\n", invalidItem.Key, invalidItem.Value);
                    }
                    break;
                case "S":
                    foreach (var field in _NamesOrder.Where(x => QueriedValues.ContainsKey(x)))
                    {
                        // A field registered under the empty name holds a whole unsplit reply, so
                        // only its value is printed.
                        if (field != string.Empty)
                        {
                            result.AppendFormat("{0}: {1}\n", field, QueriedValues[field]);
                        }
                        else
                        {
                            result.AppendFormat("{0}\n", QueriedValues[field]);
                        }
                    }
                    foreach (var invalidItem in QueriedValues.Where(x => !Names.ContainsKey(x.Key)))
                    {
                        result.AppendFormat("{0}: {1}\n", invalidItem.Key, invalidItem.Value);
                    }
                    break;
                default:
                    throw new ArgumentException("ToString parameter must be 'L' or 'S'");
            }

            return result.ToString();
        }

        /// <summary>
        /// Only clears the cache; the printer is queried lazily on the next read.
        /// </summary>
        public void Refresh()
        {
            _QueriedValues = null;
        }

        public void Refresh(TimeSpan timeout)
        {
            _Timeout = timeout;
            Refresh();
        }

        /// <summary>
        /// Uses plain ==, so matching is ordinal and case-sensitive: with '1' and '0' as the two
        /// strings, a value 'Y' throws ArgumentException.
        /// </summary>
        private static bool ValueIsEitherOr(string value, string trueValue, string falseValue)
        {
            if ((value != trueValue) && (value != falseValue))
            {
                throw new ArgumentException(string.Format("Boolean value should have been \"{0}\" or \"{1}\" but instead was \"{2}\".", trueValue, falseValue, value));
            }
            return (value == trueValue);
        }
        /// <summary>
        /// Writes the query, then polls: every 500 ms it drains whatever Read returns until a chunk
        /// contains '}'. Text is kept up to and including the first '}', anything after it in that
        /// chunk is dropped, and null is returned if the deadline passes first.
        /// </summary>
        protected static string QueryPrinter(IPrinter printer, TimeSpan timeout, string query)
        {
            printer.Write(printer.Encoding.GetBytes(query));

            string onResult = null;

            // The deadline is checked only before each sleep, so a 2 s timeout allows about four
            // 500 ms waits, and a zero timeout reads nothing and returns null.
            DateTime timeExpires = DateTime.Now.Add(timeout);

            byte[] bytes = new byte[1024];
            StringBuilder result = new StringBuilder();
            while ((onResult == null) && (timeExpires > DateTime.Now))
            {
                System.Threading.Thread.Sleep(500);

                int count;
                while ((onResult == null) && (count = printer.Read(bytes, 0, bytes.Length)) > 0)
                {
                    // Each chunk is decoded on its own before the '}' search.
                    string line = printer.Encoding.GetString(bytes, 0, count);

                    int index = line.IndexOf(END_RESPONSE, StringComparison.Ordinal);
                    if (index > -1)
                    {
                        result.Append(line.Substring(0, index + 1));
                        onResult = result.ToString();
                    }
                    else
                    {
                        result.Append(line);
                    }
                }
            }

            return onResult;
        }
    }
}
