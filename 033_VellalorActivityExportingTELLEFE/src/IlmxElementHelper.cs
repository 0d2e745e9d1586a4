/*
 * Flattens an XML element into a map from name to text over all its descendants, skipping those
 * with empty text.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace Vellalor.Activity.Exporting.TELLEFEN {

	public static class IlmxElementHelper {

		internal static Dictionary<string, string> GetChildValues(XElement parent) {
			Dictionary<string, string> values = new Dictionary<string, string>();

			foreach (XElement child in parent.Descendants()) {
				if (!string.IsNullOrEmpty(child.Value)) {
					// Add throws if two descendants share a name, and a nested parent's Value is
					// the joined text of everything beneath it.
					values.Add(child.Name.ToString(), child.Value);
				}
			}

			return values;
		}
	}

}
