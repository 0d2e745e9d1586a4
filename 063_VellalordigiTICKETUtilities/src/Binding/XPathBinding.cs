/*
 * Turns an XPath-style location such as "/Order/Lines[3]/Price" into a dotted data path
 * ("Lines[2].Price") and passes that to the DataBinding base. Every constructor runs the path
 * through ConvertXPathToDataPath before the base constructor sees it. That method drops the root
 * segment, rewrites bracketed indexes using GetCollection, and joins the segments with dots.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.Utilities.Binding
{
    public class XPathBinding : DataBinding
    {
        public XPathBinding([NotNull]string path)
            : base(ConvertXPathToDataPath(path))
        {
        }

        public XPathBinding([NotNull]string path, DataBindingType bindingType)
            : base(ConvertXPathToDataPath(path)
                 , bindingType)
        {
        }

        public XPathBinding([NotNull]Type sourceType, [NotNull]string path)
            : base(sourceType
                 , ConvertXPathToDataPath(path))
        {
        }

        public XPathBinding([NotNull]Type sourceType, [NotNull]string path, DataBindingType bindingType)
            : base(sourceType
                 , ConvertXPathToDataPath(path)
                 , bindingType)
        {
        }

        /// <summary>
        /// Trace for "/Order/Lines[3]/Price": the split gives Order, Lines[3] and Price, and the
        /// root is dropped. In "Lines[3]" the brackets sit at positions 5 and 7, GetCollection
        /// yields "2", and the result is "Lines[2].Price". Only the first bracket pair in each
        /// segment is read, and any text after its ']' is discarded.
        /// </summary>
        private static string ConvertXPathToDataPath([NotNull]string xPath)
        {
            if (xPath == null)
            {
                throw new ArgumentNullException("xPath");
            }

            List<string> pathParts = new List<string>(xPath.Split(new char[] { '/' }
                                                                , StringSplitOptions.RemoveEmptyEntries));
            // The first segment is the root element and has no counterpart in the data path. The
            // path needs at least one non-empty segment, or RemoveAt throws.
            pathParts.RemoveAt(0);

            for (int i = 0; i < pathParts.Count; i++)
            {
                int indexStart = pathParts[i].IndexOf('[');

                if (indexStart > -1)
                {
                    int indexEnd = pathParts[i].IndexOf(']', indexStart);

                    if (indexEnd < 0)
                    {
                        throw new ArgumentException(
                            string.Format(CultureInfo.InvariantCulture, "Invalid data path '{0}'", xPath));
                    }

                    string[] collectionValue = GetCollection(i, pathParts, indexStart, indexEnd);
                    string indexText = string.Format("{0}{1}{2}", '[', string.Join(",", collectionValue), ']');

                    if (indexStart > 0)
                    {
                        pathParts[i] = pathParts[i].Substring(0, indexStart) + indexText;
                        continue;
                    }

                    // A segment that is only an index, as in "Lines/[3]", is folded onto the
                    // segment before it. Stepping i back makes the loop next examine the segment
                    // that has shifted into this slot.
                    pathParts[i - 1] += indexText;
                    pathParts.RemoveAt(i);
                    i--;
                }
            }

            return string.Join(".", pathParts.Where(x => x != null)
                                             .ToArray());
        }

        /// <summary>
        /// Reads the comma-separated text between the brackets and lowers each integer by one,
        /// turning XPath's 1-based positions into 0-based indexes. Entries that do not parse as
        /// integers pass through unchanged; for example "[2,x]" gives "1" and "x".
        /// </summary>
        private static string[] GetCollection(int partIndex, IList<string> pathParts, int indexStart, int indexEnd)
        {
            List<string> returnValue = new List<string>();

            int startPostion = indexStart + 1;
            int length = indexEnd - indexStart - 1;

            string value = pathParts[partIndex].Substring(startPostion, length);
            string[] intValues = value.Split(',');

            foreach (string intValue in intValues)
            {
                int intIndex;

                returnValue.Add(Parse.TryParse(intValue, out intIndex) ? (intIndex - 1).ToString() : intValue);
            }
            return returnValue.ToArray();
        }
    }
}
