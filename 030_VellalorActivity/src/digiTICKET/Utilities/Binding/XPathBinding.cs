/*
 * Lets a binding be declared with a slash-separated XPath-like path by rewriting it into the
 * dot-separated data path that DataBinding takes. The first segment is dropped, and each bracketed
 * index is moved from one-based to zero-based. A bare bracket segment is attached to the previous
 * segment.
 */
using System; 
using System.Collections.Generic; 
using System.Globalization; 
using System.Linq; 
using Vellalor.Activity.digiTICKET.Utilities.Annotations;
using Vellalor.Activity.digiTICKET.Utilities.Binding.DataPaths;

namespace Vellalor.Activity.digiTICKET.Utilities.Binding { 
 
	public class XPathBinding : DataBinding { 
 
		public XPathBinding([NotNull] String path) : base(ConvertXPathToDataPath(path)) { 
		} 

		public XPathBinding([NotNull] String path, DataBindingType bindingType) 
			: base(ConvertXPathToDataPath(path), bindingType) { 
		} 

		public XPathBinding([NotNull] Type sourceType, [NotNull] String path) 
			: base(sourceType, ConvertXPathToDataPath(path)) { 
		} 

		public XPathBinding([NotNull] Type sourceType, [NotNull] String path, DataBindingType bindingType) 
			: base(sourceType, ConvertXPathToDataPath(path), bindingType) { 
		} 

		private static String ConvertXPathToDataPath([NotNull] String xPath) { 
			if (xPath == null) 
				throw new ArgumentNullException("xPath"); 
			var parts = new List<String>(xPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)); 
			// Removes the leading segment, so "/root/a/b[2]" becomes the parts a and b[2] and
			// finally "a.b[1]". An input with no segments, such as "/", throws
			// ArgumentOutOfRangeException here.
			parts.RemoveAt(0); 
			for (var i = 0; i < parts.Count; i++) { 
				var indexStart = parts[i].IndexOf('['); 
				if (indexStart > -1) { 
					// Only the first bracket pair in a segment is read; any text after its ']' is
					// dropped by the rewrite.
					var indexEnd = parts[i].IndexOf(']', indexStart); 
					if (indexEnd < 0) 
						throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid data path '{0}'", xPath)); 
					var collection = GetCollection(i, parts, indexStart, indexEnd); 
					var indexText = String.Format("{0}{1}{2}", '[', String.Join(",", collection), ']'); 
					// A named part keeps its name and takes the index, e.g. "b[2]" gives "b[1]".
					if (indexStart > 0) { 
						parts[i] = parts[i].Substring(0, indexStart) + indexText; 
						continue; 
					} 
					// A bare bracketed part is attached to the previous part as its index, e.g.
					// "a/b/[2,3]" gives "b[1,2]"; a bare bracket in the first remaining part throws
					// because i - 1 is -1.
					parts[i - 1] += indexText; 
					parts.RemoveAt(i--); 
				} 
			} 
			// Joins the rewritten parts with dots, e.g. "a" and "b[1]" give "a.b[1]".
			return String.Join(".", parts.Where(x => x != null).ToArray()); 
		} 

		private static String[] GetCollection(Int32 partIndex, IList<String> pathParts, Int32 indexStart, Int32 indexEnd) { 
			var items = new List<String>(); 
			var collectionIndexStart = indexStart + 1; 
			// This is the length of the text between the brackets, not an end position. For
			// "b[2,3]", start 2 and length 3 give "2,3".
			var collectionIndexEnd = indexEnd - indexStart - 1; 
			var collection = pathParts[partIndex].Substring(collectionIndexStart, collectionIndexEnd); 
			var collectionItems = collection.Split(new[] { ',' }); 
			foreach (var item in collectionItems) { 
				Int32 index; 
				// Items read as an Int32 become one less, e.g. "2" gives "1". Anything else, such
				// as a key name, is kept as written.
				items.Add(digiTICKET.Utilities.Parse.Parse.TryParse(item, out index) ? (index - 1).ToString() : item); 
			} 
			return items.ToArray(); 
		} 
	} 
}
