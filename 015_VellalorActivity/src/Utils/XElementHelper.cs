/*
 * Flattens all descendants of an element, at every depth, into a name-to-value dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Vellalor.Activity.Utils
{
    public static class XElementHelper
    {
        public static IDictionary<string, string> GetChildValues(this XElement parent)
        {
            // A nested element's Value joins the text of all its descendants; a repeated element
            // name makes ToDictionary throw ArgumentException.
            return parent.Descendants().ToDictionary(x => x.Name.ToString(), y => y.Value);
        }
    }
}
