using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Vellalor.digiTICKET
{
	/// <summary>
	/// Contains extension methods used in the configuration processing code.
	/// </summary>
	public static class ConfigurationExtends
	{
		#region 「Methods」

		/// <summary>
		/// Appends the reader's current line and position when the reader can report them; readers
		/// without line info leave the message as is.
		/// </summary>
		private static string AddLineInfo(string message, IXmlLineInfo lineInfo)
		{
			if (lineInfo != null)
			{
				message += string.Format(CultureInfo.InvariantCulture, " Line {0}, position {1}.", new object[]
				{
					lineInfo.LineNumber,
					lineInfo.LinePosition
				});
			}
			return message;
		}

		/// <summary>
		/// Builds the message while advancing the reader past the offending element, so the reader
		/// is left further on than where the error was found. The error argument is not passed on
		/// to the exception.
		/// </summary>
		internal static Exception CreateUnexpectedElementException(this XmlReader reader, Exception error)
		{
			if (reader == null) throw new ArgumentNullException("reader");

			string message;

			if (reader.NodeType == XmlNodeType.Element)
				message = string.Format(CultureInfo.InvariantCulture, "Unexpected XML element '{0}'", new object[] { reader.Name });
			else
				message = "Unexpected XML element";

			var parents = new List<string>();

			var depth = reader.Depth;

			// While we haven't worked our way up to the beginning of a new element,
			// note the names of the elements that are being stepped out of so we can
			// theorize about expected element names.
			while (true)
			{
				// Skips everything nested at or below the starting depth; the first node read at a
				// shallower depth ends the inner loop.
				while (reader.Read() && reader.Depth >= depth)
				{
				}

				// Only an end tag means an enclosing element was left; any other node, or the end
				// of input, stops the walk.
				if (reader.NodeType != XmlNodeType.EndElement)
					break;

				// Inserting at the front keeps the path outermost first, e.g. leaving "b" then "a"
				// gives "a/b".
				parents.Insert(0, reader.Name);
				depth = reader.Depth;
			}

			message += " " + string.Join("/", parents.ToArray());

			return CreateXmlException(reader, message);
		}

		/// <summary>
		/// Same walk as the overload above: the reader is advanced past the unexpected element and
		/// its ancestors' end tags before the exception is returned.
		/// </summary>
		internal static Exception CreateUnexpectedElementException(this XmlReader reader)
		{
			if (reader == null) throw new ArgumentNullException("reader");

			string message;

			if (reader.NodeType == XmlNodeType.Element)
				message = string.Format(CultureInfo.InvariantCulture, "Unexpected XML element '{0}'", new object[] { reader.Name });
			else
				message = "Unexpected XML element";

			var parents = new List<string>();

			var depth = reader.Depth;

			// While we haven't worked our way up to the beginning of a new element,
			// note the names of the elements that are being stepped out of so we can
			// theorize about expected element names.
			while (true)
			{
				while (reader.Read() && reader.Depth >= depth)
				{
				}

				if (reader.NodeType != XmlNodeType.EndElement)
					break;

				parents.Insert(0, reader.Name);
				depth = reader.Depth;
			}

			message += " " + string.Join("/", parents.ToArray());

			return CreateXmlException(reader, message);
		}

		private static Exception CreateXmlException(XmlReader reader, string message)
		{
			return CreateXmlException(reader, message, null);
		}

		private static Exception CreateXmlException(XmlReader reader, string message, Exception error)
		{
			// Wraps every XML problem in InvalidOperationException so callers catch one type
			// whatever the reader reports.
			return new InvalidOperationException(AddLineInfo(message, reader as IXmlLineInfo), error);
		}

		private static string Decode(string value)
		{
			if (value == null) throw new ArgumentNullException("value");

			var valueChars = value.ToCharArray();
			var chars = Decode(valueChars, 0, valueChars.Length);
			return new string(chars);
		}

		private static char[] Decode(char[] value, int offset, int count)
		{
			if (value == null) throw new ArgumentNullException("value");

			var result = new StringBuilder();

			for (var i = offset; i < offset + count; i++)
			{
				var ch = value[i];
				char unescapedValue;

				// Only an underscore can start an escape; if the sequence is not a valid escape
				// the underscore is kept literally.
				if (ch == '_' && TryUnescape(value, offset, count, ref i, out unescapedValue))
					result.Append(unescapedValue);
				else
					result.Append(ch); // Nothing to unescape? Just embed the string
			}

			return result.ToString().ToCharArray();
		}

		/// <summary>
		/// Gets an element within the specified dictionary with the specified key, or creates a new element
		/// within the dictionary for that key using the specified method.
		/// </summary>
		/// <typeparam name="TKey">Type of the dictionary key</typeparam>
		/// <typeparam name="TValue">Type of the dictionary value</typeparam>
		/// <param name="source">The source dictionary containing our element</param>
		/// <param name="key">The unique key used to get or create the dictionary entry</param>
		/// <param name="method">The function used to create an object if it does not already exist within the dictionary</param>
		/// <returns>The value within the dictionary at the specified key</returns>
		/// <exception cref="ArgumentNullException">If <paramref name="source"/> is null or <paramref name="method"/> is null.</exception>
		public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key, Func<TKey, TValue> method)
		{
			if (source == null) throw new ArgumentNullException("source");
			if (method == null) throw new ArgumentNullException("method");

			TValue result;
			if (!source.TryGetValue(key, out result))
			{
				// The factory runs only when the key is missing, and its result is stored before
				// being returned, so later calls reuse the same instance.
				source[key] = result = method(key);
			}
			return result;
		}


		internal static void IgnoreValue(this XmlReader reader)
		{
			// An empty element has no inner XML to skip; both branches leave the reader past the
			// element.
			if (reader.IsEmptyElement)
				reader.ReadElementContentAsString();
			else
				reader.ReadInnerXml();
		}

		internal static bool IsHex(this char value)
		{
			return (value >= '0' && value <= '9') || (value >= 'A' && value <= 'F')
				  || (value >= 'a' && value <= 'f');
		}


		/// <summary>
		/// Uses bool.Parse, so only "True" or "False" in any casing are accepted and anything else
		/// throws FormatException.
		/// </summary>
		internal static bool ReadElementContentAsBool(this XmlReader reader)
		{
			return bool.Parse(reader.ReadElementContentAsString());
		}

		/// <summary>
		/// Returns the element name with "_XXXX_" hex escapes turned back into characters; the
		/// reader is not advanced.
		/// </summary>
		internal static string ReadEncodedElement(this XmlReader reader)
		{
			if (reader == null) throw new ArgumentNullException("reader");

			return Decode(reader.Name);
		}

		internal static void ReadXml(this XmlReader reader, Action<XmlReader> setValueFromXmlDelegate)
		{
			if (reader == null) throw new ArgumentNullException("reader");
			if (setValueFromXmlDelegate == null)
				throw new ArgumentNullException("setValueFromXmlDelegate");

			// The reader must be on the start tag. Each child element is handed to the delegate,
			// which has to advance past that child or the loop never ends.
			if (!reader.IsEmptyElement)
			{
				reader.Read();
				// Stops at the first non-element node, so whitespace or text between children ends
				// reading early unless the reader skips them.
				while (reader.NodeType == XmlNodeType.Element)
					setValueFromXmlDelegate(reader);

				// read the end element
				reader.Read();
			}
			else
			{
				// read the end element
				reader.Read();
			}
		}

		private static bool TryUnescape(
			char[] value, int offset, int count, ref int currentIndex, out char result)
		{
			result = (char) 0;

			var escapeCharacterCount = 0;
			var foundEscape = false;

			// Counts hex digits after the opening underscore up to a closing underscore; a non-hex
			// character cancels the escape.
			for (var i = currentIndex + 1; i < offset + count; i++)
			{
				var ch = value[i];
				if (ch == '_')
				{
					foundEscape = true;
					break;
				} else if (!ch.IsHex())
				{
					escapeCharacterCount = 0;
					break;
				}
				// More than five digits cannot form an escape, so scanning stops early.
				if (++escapeCharacterCount > 5) break;
			}

			// Needs a closing underscore and two to five hex digits, e.g. "_41_" gives 'A' and
			// "_4_" stays literal.
			if (foundEscape && escapeCharacterCount >= 2 && escapeCharacterCount <= 5)
			{
				var escapedString = new string(value, currentIndex + 1, escapeCharacterCount);

				short charCode;
				// Values above 7FFF do not fit in a short, so such escapes throw FormatException
				// instead of being kept literally.
				if (!short.TryParse(escapedString,
					NumberStyles.AllowHexSpecifier, null, out charCode))
					throw new FormatException();

				result = (char) charCode;

				// skip the already unescaped string
				currentIndex += escapeCharacterCount + 1;
			}

			// A decoded value of zero, e.g. "_00_", is reported as no escape, so the original text
			// is kept.
			return result != (char) 0;
		}

		#endregion
	}
}
