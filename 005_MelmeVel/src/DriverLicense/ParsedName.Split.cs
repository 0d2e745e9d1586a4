using System;
using System.Collections.Generic;
using MelmeVel.DLIDLib;

namespace DriverLicense
{
    internal partial struct ParsedName
    {
        /// <summary>
        /// Splits a card name field. Fields with ',' or '$' hold LAST,FIRST[,MIDDLE...][,SUFFIX];
        /// other fields are read FIRST [MIDDLE...] LAST. The tokens are put in LFMST order (last
        /// name, middle names and suffix, first name). Name(ParsedName) reads LastName as the
        /// first name and FirstName as the last name, so the two come back exchanged.
        /// </summary>
        internal static ParsedName Split(string RawName, Issuer RawFormat, byte ElementLength, byte SubfileLength = 0)
        {
            bool delimited = RawName.IndexOfAny(new char[] { ',', '$' }) > -1;
            List<string> parts = new List<string>();
            foreach (string part in RawName.Split(delimited ? new char[] { ',', '$' } : new char[] { ' ' }))
            {
                if (part.Trim().Length > 0)
                    parts.Add(part.Trim());
            }
            if (parts.Count > 1)
            {
                int firstAt = delimited ? 1 : 0;
                string first = parts[firstAt];
                parts.RemoveAt(firstAt);
                if (!delimited)
                {
                    parts.Insert(0, parts[parts.Count - 1]);
                    parts.RemoveAt(parts.Count - 1);
                }
                parts.Add(first);
            }
            ParsedName parsed = new ParsedName(parts, parts.Count > 1 ? NameFormat.LFMST : NameFormat.LF, RawName);
            return new ParsedName(parsed.Prefix, parsed.FirstName, parsed.MiddleNames, parsed.LastName, parsed.Suffix) { _Source = RawName };
        }

        /// <summary>
        /// A machine-readable-zone name: LAST&lt;&lt;FIRST&lt;MIDDLE, '&lt;' standing for blanks;
        /// returned exchanged as Split does.
        /// </summary>
        internal static ParsedName Normalize(string Identifier, string IssuingState)
        {
            string[] halves = (Identifier ?? string.Empty).Split(new string[] { "<<" }, 2, StringSplitOptions.None);
            string last = halves[0].Replace('<', ' ').Trim();
            string[] given = (halves.Length > 1 ? halves[1] : string.Empty).Replace('<', ' ').Trim().Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            return new ParsedName(null, given.Length > 0 ? given[0] : null, given.Length > 1 ? given[1] : null, last, null) { _Source = Identifier };
        }

        internal static ParsedName Format(string Name, string Issuer)
        {
            return Normalize(Name, Issuer);
        }
    }
}
