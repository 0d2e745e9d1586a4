/*
 * Shows XML text coloured token by token. One regex cuts the control's text into comments, CDATA
 * sections, processing instructions, DOCTYPE declarations, tags and text runs. A second regex
 * splits each tag's attribute list into names and values, and every piece is selected and given
 * its colour from a fixed table.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Vellalor.Activity.Application.Internal.XmlRichTextBox
{
    /// <summary>
    /// A RichTextBox that shows XML text coloured by <see cref="XmlTokenType"/>.
    /// </summary>
    public class XmlRichTextBox : RichTextBox
    {
        /// <summary>
        /// The alternatives are tried in order at each position, so the special forms win over tags
        /// and text; a '&lt;' that none of them fits is skipped and keeps the default colour, as
        /// does whitespace inside a tag. For &lt;a x='1'/&gt; the groups are s '&lt;', n 'a', a "
        /// x='1'" and e '/&gt;'.
        /// </summary>
        private static readonly Regex _Tokens = new Regex(
            @"(?<c><!--(?<cv>[\s\S]*?)-->)|(?<d><!\[CDATA\[(?<dv>[\s\S]*?)\]\]>)|(?<x><\?[\s\S]*?\?>)|(?<t><!DOCTYPE[^>]*>)" +
            @"|(?<s></?)(?<n>[\w:.-]+)(?<a>(\s+[\w:.-]+\s*=\s*(""[^""]*""|'[^']*'))*)\s*(?<e>/?>)|(?<v>[^<]+)");
        private static readonly Regex _Attributes = new Regex(@"(?<an>[\w:.-]+)\s*=\s*(?<av>""[^""]*""|'[^']*')");

        /// <summary>
        /// Every token type that SetXml paints has an entry here; a type without one would throw
        /// KeyNotFoundException in Paint.
        /// </summary>
        private static readonly Dictionary<XmlTokenType, Color> _Colors = new Dictionary<XmlTokenType, Color>
        {
            { XmlTokenType.NODE_START, Color.Blue },
            { XmlTokenType.NODE_END, Color.Blue },
            { XmlTokenType.NODE_NAME, Color.Brown },
            { XmlTokenType.NODE_VALUE, Color.Black },
            { XmlTokenType.ATTRIBUTE_NAME, Color.Red },
            { XmlTokenType.ATTRIBUTE_VALUE, Color.Blue },
            { XmlTokenType.COMMENT_VALUE, Color.Green },
            { XmlTokenType.C_DATA_VALUE, Color.Gray },
            { XmlTokenType.XML_DECLARATION_START, Color.Blue },
            { XmlTokenType.DOC_TYPE_START, Color.Blue },
        };

        /// <summary>
        /// Sets the text and colours each token.
        /// </summary>
        public void SetXml(string xml)
        {
            Text = xml ?? string.Empty;
            // Matches the control's Text as read back, not the argument, so the offsets refer to
            // the text the control actually holds.
            foreach (Match m in _Tokens.Matches(Text))
            {
                if (m.Groups["c"].Success) Paint(m.Groups["c"], XmlTokenType.COMMENT_VALUE);
                else if (m.Groups["d"].Success) Paint(m.Groups["d"], XmlTokenType.C_DATA_VALUE);
                else if (m.Groups["x"].Success) Paint(m.Groups["x"], XmlTokenType.XML_DECLARATION_START);
                else if (m.Groups["t"].Success) Paint(m.Groups["t"], XmlTokenType.DOC_TYPE_START);
                else if (m.Groups["v"].Success) Paint(m.Groups["v"], XmlTokenType.NODE_VALUE);
                else
                {
                    Paint(m.Groups["s"], XmlTokenType.NODE_START);
                    Paint(m.Groups["n"], XmlTokenType.NODE_NAME);
                    foreach (Match a in _Attributes.Matches(m.Groups["a"].Value))
                    {
                        // Attribute offsets are relative to the attribute group. In <a x='1'> that
                        // group starts at 2, so the name at 1 within it becomes 3, and the value
                        // at 3 becomes 5 with length 3, quotes included.
                        Paint(m.Groups["a"].Index + a.Groups["an"].Index, a.Groups["an"].Length, XmlTokenType.ATTRIBUTE_NAME);
                        Paint(m.Groups["a"].Index + a.Groups["av"].Index, a.Groups["av"].Length, XmlTokenType.ATTRIBUTE_VALUE);
                    }
                    Paint(m.Groups["e"], XmlTokenType.NODE_END);
                }
            }
            // Collapses the selection to the start so no token is left selected.
            Select(0, 0);
        }

        private void Paint(Group group, XmlTokenType type) => Paint(group.Index, group.Length, type);

        private void Paint(int start, int length, XmlTokenType type)
        {
            Select(start, length);
            SelectionColor = _Colors[type];
        }
    }
}
