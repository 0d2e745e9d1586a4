/*
 * Parses one subfile of a PDF417 record into a table of element values keyed by three-character
 * element ID. The constructor skips the leading prefix and type marker, trims the trailing
 * delimiters, and splits the rest into elements, with special handling for some issuers. Each
 * element's first three characters become its key and the remainder its value. RawData keeps the
 * input exactly as passed, while lookups, enumeration and Count work on the parsed table. That
 * table stays empty when parseElements is false or the row has two characters or fewer.
 */
using System;
using System.Collections.Generic;
using App;
using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.MediaFormats.PDF417
{
    public class Subfile : IEnumerable<string>
    {
        /// <summary>
        /// startOffset moves past each marker found at the front of rowData, and every later
        /// substring is taken relative to it.
        /// </summary>
        internal Subfile(string rowData, DlidHeader dataConstants, string subfileType, bool parseElements)
        {
            int startOffset = 0;

            m_subfileType = subfileType;
            m_data = rowData;
            m_items = new Dictionary<string, string>();

            if (rowData.Length > 2)
            {
                if (rowData[0] == dataConstants.IdPrefix)
                {
                    startOffset += 1;
                }

                // For these three types the two-character type may follow the prefix directly, and
                // it is skipped when it does.
                if (subfileType == StringTable.GetString(4573) || subfileType == StringTable.GetString(4319) || subfileType == StringTable.GetString(4324))
                {
                    if (string.Compare(rowData.Substring(startOffset, 2), subfileType, StringComparison.Ordinal) == 0)
                    {
                        startOffset += 2;
                    }
                }
                else if (Convert.ToString(subfileType[0]) == StringTable.GetString(4493))
                {
                    // For types that start with the given character, the type is looked for two
                    // characters further on; the bounds check keeps Substring inside rowData.
                    if (startOffset + 4 <= rowData.Length)
                    {
                        if (string.Compare(rowData.Substring(startOffset + 2, 2), subfileType, StringComparison.Ordinal) == 0)
                        {
                            startOffset += 2;
                        }
                    }
                }
                if (parseElements)
                {
                    // Parsing needs at least two characters from startOffset to the end of the
                    // row.
                    if ((m_data.Length - 1) >= (startOffset + 1))
                    {
                        string[] elements = null;

                        // Generic trimming of the data; can be extended with additional specific handling as needed
                        if (rowData[startOffset] == dataConstants.IdPrefix)
                        {
                            startOffset += 1;
                        }

                        var offsetLineFeed = rowData.IndexOf(dataConstants.IdPrefix, startOffset);
                        // A prefix within the next three characters marks a short header, and
                        // parsing restarts just after it.
                        if (offsetLineFeed > -1 && offsetLineFeed < startOffset + 3)
                        {
                            startOffset = offsetLineFeed + 1;
                        }

                        int subfileDataLength;

                        // Check for closing delimiter
                        if (rowData[rowData.Length - 1] == dataConstants.Separator)
                        {
                            // For example, a 20-character row with startOffset 3 that ends in the
                            // separator gives 16. If the character at index 18 is the prefix, the
                            // length then drops to 15.
                            subfileDataLength = rowData.Length - startOffset - 1;
                        }
                        else
                        {
                            subfileDataLength = rowData.Length - startOffset;
                        }

                        if (rowData[startOffset + subfileDataLength - 1] == dataConstants.IdPrefix)
                        {
                            subfileDataLength -= 1;
                        }

                        if (dataConstants.IssuerId == Issuer.Andamooka1D417)
                        {
                            // The prefix and separator are single characters, so this replacement
                            // keeps every offset computed above valid while letting DA start its
                            // own element. m_data still holds the row before replacement.
                            if (rowData.Contains(dataConstants.Separator + "DA"))
                            {
                                rowData = rowData.Replace(dataConstants.Separator + "DA", dataConstants.IdPrefix + "DA");
                            }
                        }

                        if (string.Compare(subfileType, StringTable.GetString(4573), StringComparison.Ordinal) == 0 || string.Compare(subfileType, StringTable.GetString(4319), StringComparison.Ordinal) == 0 || string.Compare(subfileType, StringTable.GetString(4324), StringComparison.Ordinal) == 0)
                        {
                            if (dataConstants.IssuerId == Issuer.Illinois)
                            {
                                var data = rowData.Substring(startOffset, subfileDataLength);
                                // Illinois rows may hold a nested block that starts with the
                                // prefix followed by 1.
                                var indexOfSecondCarrageReturn = data.IndexOf(dataConstants.IdPrefix.ToString() + "1");

                                // Only a marker with more than four characters after it splits the
                                // row this way; otherwise the whole body is split on the prefix.
                                if (indexOfSecondCarrageReturn > -1 && indexOfSecondCarrageReturn < data.Length - 4)
                                {
                                    var elementList = new List<string>();
                                    // Elements before the marker are split normally. Everything
                                    // after the marker's prefix is added as one element and is
                                    // also passed to FieldProtector for further elements.
                                    elementList.AddRange(Strings.Left(data, indexOfSecondCarrageReturn).Split(new[] {dataConstants.IdPrefix}, StringSplitOptions.RemoveEmptyEntries));
                                    var innerSubfileElements = data.Substring(indexOfSecondCarrageReturn + 1);
                                    elementList.Add(innerSubfileElements);
                                    elementList.AddRange(FieldProtector.GetSubfileElements(innerSubfileElements, dataConstants));
                                    elements = elementList.ToArray();
                                }
                                else
                                {
                                    elements = data.Split(new[] {dataConstants.IdPrefix}, StringSplitOptions.RemoveEmptyEntries);
                                }
                            }
                            else
                            {
                                elements = rowData.Substring(startOffset, subfileDataLength).Split(new[] {dataConstants.IdPrefix}, StringSplitOptions.RemoveEmptyEntries);
                            }
                        }
                        else
                        {
                            // A body that is exactly the type code counts as a repeated subfile
                            // marker, and the table is left empty.
                            if (subfileDataLength == 2)
                            {
                                if (string.Compare(Convert.ToString(subfileType[0]), StringTable.GetString(4493), StringComparison.Ordinal) == 0)
                                {
                                    if (string.Compare(rowData.Substring(startOffset, 2), subfileType, StringComparison.Ordinal) == 0)
                                    {
                                        // Double character subfile detected; ignore subfile
                                        return;
                                    }
                                }
                            }

                            if (subfileDataLength > 0)
                            {
                                // Splitting on the prefix plus the type strips the type from each
                                // later element, so the loop puts it back. For example, with type
                                // XY, the body XYA1 then prefix then XYB2 splits into XYA1 and B2,
                                // and B2 becomes XYB2.
                                elements = rowData.Substring(startOffset, subfileDataLength).Split(new[] {dataConstants.IdPrefix + m_subfileType}, StringSplitOptions.RemoveEmptyEntries);
                                for (var elementIndex = 1; elementIndex <= elements.Length - 1; elementIndex++)
                                {
                                    elements[elementIndex] = m_subfileType + elements[elementIndex];
                                }
                            }
                        }

                        if (elements != null)
                        {
                            foreach (string element in elements)
                            {
                                // The first three characters become the key and the rest the
                                // value; an element shorter than three characters throws
                                // FormatException showing its bytes.
                                if (element.Length >= 3)
                                {
                                    try
                                    {
                                        m_items[Strings.Left(element, 3)] = element.Substring(3);
                                    }
                                    catch (ArgumentException)
                                    {
                                        var newFormatException = new FormatException("DLIDLib Error: A 133-1.elementID was duplicated on this licence: " + BitConverter.ToString(System.Text.Encoding.Default.GetBytes(element)));
                                        throw newFormatException;
                                    }
                                }
                                else
                                {
                                    throw new FormatException("DLIDLib Error: A 133-1.elementID must be at least four bytes long (3-byte ElementID + non-empty data). The following element caused the exception: " + element + " (" + BitConverter.ToString(System.Text.Encoding.Default.GetBytes(element)));
                                }
                            }
                        }
                    }
                }
            }
        }

        private string m_subfileType;
        private string m_data;
        private Dictionary<string, string> m_items;

        public string SubfileType => m_subfileType;


        public string RawData => m_data;


        /// <summary>
        /// Keys of the parsed table, which is an empty collection when nothing was parsed.
        /// </summary>
        public Dictionary<string, string>.KeyCollection ElementIds => m_items.Keys;


        /// <summary>
        /// Throws KeyNotFoundException for an absent ID, whereas GetElement returns null.
        /// </summary>
        public string this[string ElementId] => m_items[ElementId];

        public int Count => m_items.Count;

        public bool ContainsElement(string ElementId)
        {
            return m_items.ContainsKey(ElementId);
        }

        /// <summary>
        /// Trims spaces and NUL characters from the value unless the ID, upper-cased with
        /// SharedState.Culture, is listed in escapeCharacters. An absent ID gives null.
        /// </summary>
        public string GetElement(string ElementId)
        {
            string[] escapeCharacters = {"%"};
                                            
            if (m_items.ContainsKey(ElementId))
            {
                if (Array.IndexOf(escapeCharacters, ElementId.ToUpper(SharedState.Culture)) > -1)
                {
                    return m_items[ElementId];
                }
                return m_items[ElementId].Trim(' ', '\0');
            }
            return null;
        }

        /// <summary>
        /// Enumeration yields element IDs rather than values; index the subfile to read a value.
        /// </summary>
        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            return (IEnumerator<string>) m_items.Keys.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator) m_items.Keys.GetEnumerator();
        }

        public override string ToString()
        {
            var cultureInfo = SharedState.Culture;
            const string format = @"Subfile Type: {0}; Length: {1}, Elements: {2}";

            // Length is that of the raw row as passed, not of the parsed body.
            return string.Format(cultureInfo, format, m_subfileType, m_data.Length, m_items.Count);
        }
    }
}
