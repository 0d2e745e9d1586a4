/*
 * Parses replies to state queries: the text after the derived type's reply header, up to the next
 * '}', is either kept whole or split into name/value pairs. Pairs are separated by ';', except for
 * the '{MR?}' query, whose pairs are separated by '|'. Apart from the MR fallback below, a reply
 * without the header, or without a closing brace after it, gives an empty table, so Valid is
 * false.
 */
using System;
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Vellalor.digiTICKET.Controls.Hardware.ONeil.Printer.Commands
{
    internal abstract class PrinterState : PrinterData
    {
        private const string MR_QUERY = "{MR?}";
        private const string MR_CAPTURE_PATTERN = @"(?<name>[^:]+):(?<value>[^|]*)\|*";
        private const string CAPTURE_PATTERN = @"(?<name>[^:]+):(?<value>[^;]*);*";
        private const string MR_RESULT = "{MR!T1:|T2:|T3:}";
        private const string N = "{N}";
        private const string END_RESPONSE = "}";

        protected override Dictionary<string, string> ParseQueryResults(string queryResults)
        {
            Dictionary<string, string> captures = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

            int index = queryResults.IndexOf(QueryResponseHeader, StringComparison.Ordinal);

            // If an "{MR?}" reply lacks its header but contains "{N}", the canned MR_RESULT is
            // substituted. The header is then located again so the substitution reaches the
            // parsing below.
            if ((InternalQuery == MR_QUERY) && (index == -1) && (queryResults.IndexOf(N, StringComparison.Ordinal) > -1))
            {
                queryResults = MR_RESULT;
                index = queryResults.IndexOf(QueryResponseHeader, StringComparison.Ordinal);
            }

            if (index > -1)
            {
                // For a reply of header H followed by 'A:1;B:2}', this leaves 'A:1;B:2', which
                // then yields A=1 and B=2.
                queryResults = queryResults.Substring(index + QueryResponseHeader.Length);
                index = queryResults.IndexOf("}", StringComparison.Ordinal);
                if (index > -1)
                {
                    queryResults = queryResults.Substring(0, index);

                    // When a derived type registered the empty name, the whole text is stored
                    // under it and no splitting happens.
                    if (Names.ContainsKey(string.Empty))
                    {
                        captures.Add(string.Empty, queryResults);
                    }
                    else
                    {
                        string capturePattern = InternalQuery == MR_QUERY ? MR_CAPTURE_PATTERN : CAPTURE_PATTERN;
                        captures = GetCapturedSettings(queryResults, capturePattern);
                    }
                }
            }

            return captures;
        }
    }
}
